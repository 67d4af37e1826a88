/// <summary>
/// After NONE at zero, the modes run from Easy at 1 to Maniac at 4, so Num is 5.
/// </summary>
public enum GameModeLabel
{
    NONE = 0,
    Easy,
    Normal,
    Hard,
    Maniac,
    Num
};
