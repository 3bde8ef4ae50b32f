namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// 模式类型
    /// </summary>
    public enum TrendChartModeType
    {
        /// <summary>
        /// 实时显示
        /// </summary>
        RealTime,

        /// <summary>
        /// 查阅历史数据
        /// </summary>
        History
    }
}
