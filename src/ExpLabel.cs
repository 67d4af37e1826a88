/// <summary>
/// Eleven experience levels run from EXP_P5 to EXP_M5 around EXP_BASE, which is 6, so Num is 12.
/// </summary>
public enum ExpLabel
{
    NONE = 0,
    EXP_P5,
    EXP_P4,
    EXP_P3,
    EXP_P2,
    EXP_P1,
    EXP_BASE,
    EXP_M1,
    EXP_M2,
    EXP_M3,
    EXP_M4,
    EXP_M5,
    Num
};
