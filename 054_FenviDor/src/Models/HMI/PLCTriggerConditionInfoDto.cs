using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// PLC触发条件
    /// </summary>
    [DataContract(Name = "PLCTriggerConditionInfo", Namespace = DataContractConstants.Namespace)]
    public class PLCTriggerConditionInfoDto
    {
        /// <summary>
        /// 触发条件
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Condition")]
        public PLCTriggerConditionTypeDto Condition { get; set; }

        /// <summary>
        /// 触发方式
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "TriggerMode")]
        public TriggerModeDto TriggerMode { get; set; }

        /// <summary>
        /// 自动复位
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsAutoReset")]
        public bool IsAutoReset { get; set; }

        /// <summary>
        /// 显示、隐藏对象属性集合
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConditionControls")]
        public List<GraphicsVisibilityConditionInfoDto> ConditionControls { get; set; }
    }
}
