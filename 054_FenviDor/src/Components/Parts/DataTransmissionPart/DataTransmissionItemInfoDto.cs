/*
 * Describes one entry in a data transmission list: its index, its own trigger-and-break timing,
 * the transfer settings, and the before and after notifications around the transfer.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    [DataContract(Name = "DataTransmissionItemInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionItemInfoDto
    {
        /// <summary>
        /// An Index of 0 is not written, because 0 is the int default and EmitDefaultValue is
        /// false, so an absent index reads back as 0.
        /// </summary>
        [DataMember(Name = "Index", EmitDefaultValue = false)]
        public int Index { get; set; }
        [DataMember(Name = "TriggerAndBreakInfo", EmitDefaultValue = false)]
        public TimerTriggerAndBreakInfoDto TriggerAndBreakInfo { get; set; }
        [DataMember(Name = "DataTransmissionSetInfo", EmitDefaultValue = false)]
        public DataTransmissionSetInfoDto DataTransmissionSetInfo { get; set; }
        [DataMember(Name = "DataTransmissionNoticeInfo", EmitDefaultValue = false)]
        public DataTransmissionNoticeInfoDto DataTransmissionNoticeInfo { get; set; }
    }
}
