/*
 * Top-level serialized description of a calendar-and-time component. It groups the normal
 * settings, dial scale, graph property and display settings as nested contracts, alongside a
 * version number and dynamic graph data.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// Serialized under the CalendarAndTimeInfo element name. Members without Order are written
    /// first in alphabetical order, then the Order = 1 members DynamicGraphInfo and Version.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CalendarAndTimeInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class CalendarAndTimeInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// Each nested group is omitted on write when null because EmitDefaultValue is false, and
        /// stays null on read when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CalendarAndTimeNormalInfo")]
        public CalendarAndTimeNormalInfoDto CalendarAndTimeNormalInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CalendarAndTimeDialScaleInfo")]
        public CalendarAndTimeDialScaleInfoDto CalendarAndTimeDialScaleInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "GraphProperty")]
        public GraphPropertyInfoDto GraphProperty { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DisplaySettings")]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 图形进行属性
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 1)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }
    }
}
