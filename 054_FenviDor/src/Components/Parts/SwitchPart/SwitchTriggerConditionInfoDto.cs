/*
 * Data contract for how a switch part is triggered: the trigger condition and mode, whether it
 * resets automatically, bit and word trigger addresses, a set of logic conditions, and an optional
 * delay before firing. Every member is written only when it differs from its default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TriggerConditionInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class SwitchTriggerConditionInfoDto
    {
        /// <summary>
        /// 触发条件
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FenviDor.Components.Parts.TimerPart.TriggerConditionDto TriggerCondition { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public FenviDor.Components.Parts.TimerPart.TriggerModeDto TriggerMode { get; set; }

        /// <summary>
        /// AutoReset false, like every default here, is omitted on write and comes back as false on
        /// read.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool AutoReset { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto TriggerBitAddress { get; set; }  //触发器

        [DataMember(EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto TriggerWordAddress { get; set; }  //触发器

        [DataMember(EmitDefaultValue = false)]
        public Common.Condition.LogicControlConditionDto LogicConditions { get; set; }

        /// <summary>
        /// 逻辑条件延时开关
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool UseDelay { get; set; }

        /// <summary>
        /// 延时触发时间 ms
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int DelayTime { get; set; }
    }
}
