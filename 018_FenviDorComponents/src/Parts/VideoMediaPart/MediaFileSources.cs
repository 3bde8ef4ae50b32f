namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// 媒体文件来源
    /// </summary>
    public enum MediaFileSources
    {
        /// <summary>
        /// Only SD carries a summary; HMI is 0 and USB2 is 3.
        /// </summary>
        HMI,
        /// <summary>
        /// SD卡
        /// </summary>
        SD,
        USB1,
        USB2
    }
}
