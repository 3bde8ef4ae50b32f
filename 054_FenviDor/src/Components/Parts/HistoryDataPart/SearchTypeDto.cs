/*
 * Lists the twenty-two search kinds of the history data part. Inside the program each member still
 * has a position, from Date at 0 through RisingEdge at 21, so code that casts these values to
 * numbers depends on their order even though the saved text does not. Reading text that matches no
 * EnumMember value throws a SerializationException rather than falling back to Date.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Search kinds are stored by name. A field left unset means Date, the zero member.
    /// Adding a member is harmless; renaming or removing one breaks old files.
    /// </summary>
    [DataContract(Name = "SearchType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SearchTypeDto
    {
        [EnumMember(Value = "Date")]
        Date,
        [EnumMember(Value = "Time")]
        Time,
        [EnumMember(Value = "Order")]
        Order,
        [EnumMember(Value = "Register")]
        Register,
        [EnumMember(Value = "Keyword")]
        Keyword,
        [EnumMember(Value = "Group")]
        Group,
        [EnumMember(Value = "UserName")]
        UserName,
        [EnumMember(Value = "Range")]
        Range,
        [EnumMember(Value = "ByRegisterNameAndDate")]
        ByRegisterNameAndDate,
        [EnumMember(Value = "ByPeriodDateTime")]
        ByPeriodDateTime,
        [EnumMember(Value = "ByDateTimeRelation")]
        ByDateTimeRelation,
        [EnumMember(Value = "ByDateTimeRelation2")]
        ByDateTimeRelation2,
        [EnumMember(Value = "ByAlarmEdge")]
        ByAlarmEdge,
        [EnumMember(Value = "AreaSearch")]
        AreaSearch,
        [EnumMember(Value = "JobDisplay")]
        JobDisplay,
        [EnumMember(Value = "MultiSearchCondition")]
        MultiSearchCondition,
        [EnumMember(Value = "Recipe")]
        Recipe,
        /// <summary>
        /// The four members from here on have non-Latin names. Their stored text is the same
        /// characters, so the file encoding has to carry them unchanged for reading to match.
        /// </summary>
        [EnumMember(Value = "自动搜索")]
        自动搜索,
        [EnumMember(Value = "所有批次")]
        所有批次,
        [EnumMember(Value = "通道号列表回溯")]
        通道号列表回溯,
        [EnumMember(Value = "全部扫描")]
        全部扫描,
        [EnumMember(Value = "RisingEdge")]
        RisingEdge,
    }
}
