/// <summary>
/// Font settings are grouped in blocks by FS prefix, and the blank lines between blocks do not
/// affect the values. Numbering runs on across blocks from NONE at zero, so FS30_CWH_IT is 6,
/// FS18_CG1_OL is 34 and Num is 35.
/// </summary>
public enum FontSettingLabel
{
    NONE = 0,

    FS36_CCT1_OL_UL_IT,
    FS36_CCT2_OL_UL_IT,
    FS36_CCT4_OL_UL,
    FS36_CWH,
    FS36_CWH_OL,

    FS30_CWH_IT,
    FS30_CDF,
    FS30_CCT3,
    FS30_CG1,
    FS30_CWH,
    FS30_CYW,
    FS30_CYW_OL,
    FS30_CRD_OL,
    FS30_CGR_OL,
    FS30_CWH_OL,

    FS24_CDF,
    FS24_CWH,
    FS24_CG1,
    FS24_CRD,
    FS24_CBL,
    FS24_CYE_OL,
    FS24_CWH_OL,
    FS24_CRD_OL,
    FS24_CBL_OL,
    FS24_CYW_OL,
    FS24_CG2_OL,

    FS18_CDF,
    FS18_CWH_OL,
    FS18_CRD_OL,
    FS18_CBL_OL,
    FS18_CG2_OL,
    FS18_CYW_OL,
    FS18_CGB_OL,
    FS18_CG1_OL,

    Num
};
