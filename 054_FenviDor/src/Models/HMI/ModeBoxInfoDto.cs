/*
 * Serializable data sampling settings: a data mode, a sample cycle with its unit, bit and word
 * addresses, and a trigger condition. Members at their default value are omitted on write.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "ModeBoxInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ModeBoxInfoDto
    {
        [DataMember(Name = "DataMode", EmitDefaultValue = false)]
        public DataModeDto DataMode { get; set; }

        /// <summary>
        /// The cycle number carries no unit of its own and is read together with DataSampleUnit. A
        /// cycle of 0 is omitted on write and reads back as 0.
        /// </summary>
        [DataMember(Name = "DataSampleCycle", EmitDefaultValue = false)]
        public double DataSampleCycle { get; set; }

        [DataMember(Name = "DataSampleUnit", EmitDefaultValue = false)]
        public DataSampleUnitDto DataSampleUnit { get; set; }

        [DataMember(Name = "BitSmartAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitSmartAddress { get; set; }

        [DataMember(Name = "WordSmartAddress", EmitDefaultValue = false)]
        public AddressInfoDto WordSmartAddress { get; set; }

        [DataMember(Name = "TriggerConditionInfo", EmitDefaultValue = false)]
        public TriggerConditionInfoDto TriggerConditionInfo { get; set; }
    }
}
