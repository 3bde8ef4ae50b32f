/*
 * Query modes for alarm and event records, each carried as its EnumMember string in serialized
 * data.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警事件查询类型
    /// </summary>
    [DataContract(Name = "SearchAlertAndEventQueryType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SearchAlertAndEventQueryTypeDto
    {
        /// <summary>
        /// 通过日期查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByDate")]
        SearchByDate,
        /// <summary>
        /// 通过时间段查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByTimePeriod")]
        SearchByTimePeriod,
        /// <summary>
        /// 通过顺序号查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByOrder")]
        SearchByOrder,
        /// <summary>
        /// 通过报警事件号查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByNumber")]
        SearchByNumber,
        /// <summary>
        /// 通过级别查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByLevel")]
        SearchByLevel,
        /// <summary>
        /// 通过寄存器地址查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByControlRegister")]
        SearchByControlRegister,
        /// <summary>
        /// 通过组号查询
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SearchByGroup")]
        SearchByGroup,
        /// <summary>
        /// NormalSearch has value 7 and follows the seven SearchBy members, which take 0 to 6.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "NormalSearch")]
        NormalSearch,
        /// <summary>
        /// RollingNormalSearch has value 8; its wire string is the same as the member name.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "RollingNormalSearch")]
        RollingNormalSearch,
        /// <summary>
        /// RollingPromoteAlarmSearch is last, at 9. An unset field reads as SearchByDate (0), not
        /// as any of these three search modes.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "RollingPromoteAlarmSearch")]
        RollingPromoteAlarmSearch,
    }
}
