/// <summary>
/// After NONE at zero, the grow rates GROW_RATE_S through GROW_RATE_F take the values 1 to 7, so
/// Num is 8.
/// </summary>
public enum GrowRateLabel
{
    NONE = 0,
    GROW_RATE_S,
    GROW_RATE_A,
    GROW_RATE_B,
    GROW_RATE_C,
    GROW_RATE_D,
    GROW_RATE_E,
    GROW_RATE_F,
    Num
};
