namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using Torvoto.Obdetor.Commons.Windows;

    /// <summary>
    ///     排序类型
    /// </summary>
    public enum SortKeys
    {
        /// <summary>
        /// 按时间排序（发生时间及恢复时间一样）
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.SortKeys.Date")]
        Date,

        /// <summary>
        /// 按级别排序
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.SortKeys.Level")]
        Level,

        /// <summary>
        /// 按照触发报警的总次数排序
        /// </summary>
        [ResourceKey("AlarmSortByTotalCount")]
        TriggerTimes,

        /// <summary>
        /// 按照持续的时间排序。
        /// </summary>
        [ResourceKey("AlarmSortByContinuedTime")]
        ContinuedTime,

        /// <summary>
        /// 枚举值个数。
        /// </summary>
        [ExcludeFromUI]
        Count
    }
}
