using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 触发条件
    /// </summary>
    [DataContract(Name = "TriggerConditionInfo", Namespace = DataContractConstants.Namespace)]
    public class TriggerConditionInfoDto
    {
        /// <summary>
        /// 条件类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Condition")]
        public AddressTypeDto Condition { get; set; }

        /// <summary>
        /// 位触发条件
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "BitCondition")]
        public BitConditionInfoDto BitCondition { get; set; }

        /// <summary>
        /// 字触发条件
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "WordCondition")]
        public WordConditionInfoDto WordCondition { get; set; }
    }
}
