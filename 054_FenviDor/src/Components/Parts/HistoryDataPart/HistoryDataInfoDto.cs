/*
 * Top-level serialized description of a history data component. It ties together the normal
 * settings, channel display, table drawing, display settings and query configuration, plus a
 * version number.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// The five nested groups have no Order and are written alphabetically by element name, before
    /// Version, which has Order = 1; a Version of 0 is omitted.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistoryDataInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class HistoryDataInfoDto : ComponentBaseDto
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataNormalInfo")]
        public HistoryDataNormalInfoDto HistoryDataNormalInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataChannelDisplayInfo")]
        public HistoryDataChannelDisplayInfoDto HistoryDataChannelDisplayInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TableDrawingInfo")]
        public TableDrawingInfoDto TableDrawingInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DisplaySettings")]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// A null value drops the whole query element, including its export settings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataQueryInfo")]
        public HistoryDataQueryInfoDto HistoryDataQueryInfo { get; set; }


        /// <summary>
        /// 版本号
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }
    }
}
