/// <summary>
/// Because NONE takes zero, the extent types start at 1, WEPON is 6 and Num is 7.
/// </summary>
public enum ExtentTypeLabel
{
    NONE = 0,
    NORMAL,
    LINE,
    COLUMN,
    SQUARE,
    WHOLE,
    WEPON,
    Num
};
