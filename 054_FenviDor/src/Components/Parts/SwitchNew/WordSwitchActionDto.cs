using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Components.Common;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// 字开关操作
    /// </summary>
    [DataContract(Name = "WordSwitchAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class WordSwitchActionDto : SwitchActionBaseDto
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
        /// 字功能参考
        /// </summary>
        [DataMember(Name = "Usage", EmitDefaultValue = false)]
        public WordSwitchActionUsageDto Usage { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto Address { get; set; }

        /// <summary>
        /// 登录设置
        /// </summary>
        [DataMember(Name = "RegisterTriggerSettings", EmitDefaultValue = false)]
        public SwitchTriggerConditionInfoDto RegisterTriggerSettings { get; set; }
    }
}
