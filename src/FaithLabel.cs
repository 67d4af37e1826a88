/// <summary>
/// Because NONE takes zero, each faith label's numeric suffix equals its value, so FAITH_15_LOVE is
/// 15 and Num is 16.
/// </summary>
public enum FaithLabel
{
    NONE = 0,
    FAITH_01_SUN,
    FAITH_02_MOON,
    FAITH_03_STAR,
    FAITH_04_EARTH,
    FAITH_05_SEA,
    FAITH_06_FIRE,
    FAITH_07_WATER,
    FAITH_08_WIND,
    FAITH_09_WAR,
    FAITH_10_GUARD,
    FAITH_11_HUNTER,
    FAITH_12_WISDOM,
    FAITH_13_DEATH,
    FAITH_14_RICH,
    FAITH_15_LOVE,
    Num
};
