/*
 * Serializable description of one bit switch action, extending SwitchActionBaseDto with an
 * execution condition, an action, a function and a bit function type, a pulse width, the target
 * bit address and register trigger settings. The class holds data only and has no logic. Each
 * member is omitted from the serialized form while it holds its type default.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// PulseWidth is an int in milliseconds, so a width of 0 is not written out and reads back as
    /// 0. Address and RegisterTriggerSettings are omitted when null.
    /// </summary>
    [DataContract(Name = "BitSwitchAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 位开关动作DTO
    /// </summary>
    public class BitSwitchActionDto : SwitchActionBaseDto
    {
        /// <summary>
        /// 执行条件
        /// </summary>
        [DataMember(Name = "ExecutionCondition", EmitDefaultValue = false)]
        public SwitchExecutionConditionTypeDto ExecutionCondition { get; set; }

        /// <summary>
        /// 执行动作信息
        /// </summary>
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        /// <summary>
        /// 功能
        /// </summary>
        [DataMember(Name = "Function", EmitDefaultValue = false)]
        public SwitchFunctionTypeDto Function { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [DataMember(Name = "FuncType", EmitDefaultValue = false)]
        public SwitchBitFuncTypeDto FuncType { get; set; }

        /// <summary>
        /// 脉冲常开时脉冲宽度，单位：毫秒
        /// </summary>
        [DataMember(Name = "PulseWidth", EmitDefaultValue = false)]
        public int PulseWidth { get; set; }

        /// <summary>
        /// 操作位地址
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public Hmi.Address.AddressDto Address { get; set; }

        /// <summary>
        /// 寄存器触发条件
        /// </summary>
        [DataMember(Name = "RegisterTriggerSettings", EmitDefaultValue = false)]
        public SwitchTriggerConditionInfoDto RegisterTriggerSettings { get; set; }
    }
}
