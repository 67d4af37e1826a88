namespace Baum2
{
    /// <summary>
    /// ボタンスクロールタイプ
    /// </summary>
    public enum Scroll
    {
        /// <summary>
        /// Vertical is 0, the default for an unset field of this type.
        /// </summary>
        Vertical,
        Horizontal
    }
}
