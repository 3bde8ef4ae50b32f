/*
 * Display categories for an alarm and event part, serialized by EnumMember string under the shared
 * contract namespace.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警事件显示类别
    /// </summary>
    [DataContract(Name = "AlarmCategory", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum AlarmCategoryDto
    {
        /// <summary>
        /// 跑马灯
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Marquee")]
        Marquee,
        /// <summary>
        /// 历史
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "History")]
        History,
        /// <summary>
        /// 最近
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Latest")]
        Latest,
        /// <summary>
        /// 统计
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Statistics")]
        Statistics,
        /// <summary>
        /// 历史和统计
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "HistoryWithStatistics")]
        HistoryWithStatistics,
        /// <summary>
        /// None is last, at value 5, so it is not the default. A field that is never set reads as
        /// Marquee (0), not None. In serialized data it appears as "None".
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "None")]
        None
    }
}
