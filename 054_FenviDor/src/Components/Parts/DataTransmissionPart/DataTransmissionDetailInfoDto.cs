/*
 * Pairs a timer trigger-and-break setting with one transmission item for data-contract
 * serialization. Either may be null, and a null member is left out of the output.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    [DataContract(Name = "DataTransmissionDetailInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionDetailInfoDto
    {
        [DataMember(Name = "TimerTriggerAndBreakInfo", EmitDefaultValue = false)]
        public TimerTriggerAndBreakInfoDto TimerTriggerAndBreakInfo { get; set; }

        [DataMember(Name = "DataTransmissionItemInfo", EmitDefaultValue = false)]
        public DataTransmissionItemInfoDto DataTransmissionItemInfo { get; set; }
    }
}
