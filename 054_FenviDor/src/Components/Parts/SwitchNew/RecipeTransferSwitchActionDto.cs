using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// 配方传输开关操作
    /// </summary>
    [DataContract(Name = "RecipeTransferSwitchAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeTransferSwitchActionDto : SwitchActionBaseDto
    {
        /// <summary>
        /// 执行条件
        /// </summary>
        [DataMember(Name = "ExecutionCondition", EmitDefaultValue = false)]
        public SwitchExecutionConditionTypeDto ExecutionCondition { get; set; }

        /// <summary>
        /// 动作类型
        /// </summary>
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [DataMember(Name = "Function", EmitDefaultValue = false)]
        public SwitchFunctionTypeDto Function { get; set; }

        /// <summary>
        /// 配方传输类型
        /// </summary>
        [DataMember(Name = "FormulaTransfer", EmitDefaultValue = false)]
        public SwitchFormulaTransferTypeDto FormulaTransfer { get; set; }

        /// <summary>
        /// 配方ID
        /// </summary>
        [DataMember(Name = "RecipeId", EmitDefaultValue = false)]
        public Guid RecipeId { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto Address { get; set; }
        /// <summary>
        /// 是否激活输出地址
        /// </summary>
        [DataMember(Name = "IsNotifyAddress", EmitDefaultValue = false)]
        public bool IsNotifyAddress { get; set; }

        /// <summary>
        /// 输出地址
        /// </summary>
        [DataMember(Name = "NotifyAddress", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto NotifyAddress { get; set; }
    }
}
