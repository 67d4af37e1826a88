/// <summary>
/// Unlike the other labels, this enum has no Num entry, so None is zero and PS5 is 4.
/// </summary>
public enum GamePadType
{
    None = 0,
    Xbox,
    KeyBoard,
    PS4,
    PS5
};
