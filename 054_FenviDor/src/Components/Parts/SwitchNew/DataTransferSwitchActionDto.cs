using System;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// 数据传输开关操作
    /// </summary>
    [DataContract(Name = "DataTransferSwitchAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class DataTransferSwitchActionDto : SwitchActionBaseDto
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
        /// 传输数据类型
        /// </summary>
        [DataMember(Name = "TransferDataType", EmitDefaultValue = false)]
        public SwitchDataTransferDataTypeDto TransferDataType { get; set; }

        /// <summary>
        /// 传输量
        /// </summary>
        [DataMember(Name = "TransferCapacity", EmitDefaultValue = false)]
        public VariableDto TransferCapacity { get; set; }

        /// <summary>
        /// 是否双向传输
        /// </summary>
        [DataMember(Name = "IsTransferByTwoWay", EmitDefaultValue = false)]
        public bool IsTransferByTwoWay { get; set; }

        /// <summary>
        /// 是否使用传输数据类型
        /// </summary>
        [DataMember(Name = "IsUseTransportDatatype", EmitDefaultValue = false)]
        public bool IsUseTransportDatatype { get; set; }

        /// <summary>
        /// 传输数据使用类型
        /// </summary>
        [DataMember(Name = "TransportDataType", EmitDefaultValue = false)]
        public TransferDataTypeDto TransportDataType { get; set; }

        /// <summary>
        /// 源地址
        /// </summary>
        [DataMember(Name = "SourceAddress", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto SourceAddress { get; set; }

        /// <summary>
        /// 目的地址
        /// </summary>
        [DataMember(Name = "TargetAddress", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto TargetAddress { get; set; }
    }
}
