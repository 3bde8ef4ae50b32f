/*
 * Serialized description of a stopwatch component: its normal settings, graph property and display
 * settings, each omitted from output when null.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// Unlike the calendar-and-time contract, it has no Version member; the three groups have no
    /// Order and are written alphabetically.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "StopWatchInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class StopWatchInfoDto : ComponentBaseDto
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "StopWatchNormalInfo")]
        public StopWatchNormalInfoDto StopWatchNormalInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "GraphProperty")]
        public GraphPropertyInfoDto GraphProperty { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DisplaySettings")]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
    }
}
