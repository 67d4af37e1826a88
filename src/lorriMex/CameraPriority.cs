namespace lorriMex
{
    /// <summary>
    /// カメラの優先度
    /// </summary>
    public enum CameraPriority
    {
        /// <summary>
        /// 基準背景
        /// </summary>
        Back = 0,

        /// <summary>
        /// Default is 1, between Back at 0 and Front at 2.
        /// </summary>
        Default,

        /// <summary>
        /// 基準前景
        /// </summary>
        Front,
    }
}
