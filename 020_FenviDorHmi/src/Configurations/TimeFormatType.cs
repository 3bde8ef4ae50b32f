namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 时间格式枚举
    /// </summary>
    public enum TimeFormatType
    {
        /// <summary>
        /// 无显示
        /// </summary>
        None,
        /// <summary>
        /// 时分
        /// </summary>
        HHMM,
        /// <summary>
        /// 天时分
        /// </summary>
        DDHHMM,
        /// <summary>
        /// 分秒
        /// </summary>
        MMSS,
        /// <summary>
        /// 时分秒
        /// </summary>
        HHMMSS,
        /// <summary>
        /// 时分秒毫秒
        /// </summary>
        HHMMSSmS,
        /// <summary>
        /// 24小时制时分秒
        /// </summary>
        _24HMS
    }
}
