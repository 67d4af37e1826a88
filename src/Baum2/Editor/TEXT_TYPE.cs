namespace Baum2.Editor
{
    /// <summary>
    /// テキストタイプ
    /// </summary>
    public enum TEXT_TYPE
    {
        /// <summary>
        /// TEXT is 0, the default for an unset field of this type.
        /// </summary>
        TEXT,
        TEXT_MESH,
    }
}
