/*
 * Describes how one data transmission moves data: its direction and two-way mode, how a data
 * conflict is decided, the data type, the register count, and the source and target addresses as
 * bit and word pointers. The register count has both a constant and a variable address, and
 * direction also has a control address. Three members, the transport data type switch, its value
 * and a Version number, carry Order = 1.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// The serializer writes members without an Order first, alphabetically by name, and then the
    /// Order = 1 members, also alphabetically, so the three ordered members always come after the
    /// rest. The TransportDataType property is written under the element name TransferDataTypeDto,
    /// not under its property name. Any member at its type's default value, such as a
    /// NumberConstant of 0, is omitted.
    /// </summary>
    [DataContract(Name = "DataTransmissionSetInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionSetInfoDto
    {
        /// <summary>
        /// 方式
        /// </summary>
        [DataMember(Name = "DirectionType", EmitDefaultValue = false)]
        public DataTransmissionDirectionTypeDto DirectionType { get; set; }

        /// <summary>
        /// 数据传送方式
        /// </summary>
        [DataMember(Name = "TransmissionTwoWayType", EmitDefaultValue = false)]
        public DataTransmissionTwoWayTypeDto TransmissionTwoWayType { get; set; }

        /// <summary>
        /// 数据冲突
        /// </summary>
        [DataMember(Name = "ConflictDecisionWayType", EmitDefaultValue = false)]
        public DataTransmissionDataConflictDecisionWayTypeDto ConflictDecisionWayType { get; set; }

        /// <summary>
        /// 方向控制
        /// </summary>
        [DataMember(Name = "DirectionControlAddress", EmitDefaultValue = false)]
        public AddressInfoDto DirectionControlAddress { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public DataTransmissionDataTypeDto DataType { get; set; }

        /// <summary>
        /// 寄存器个数
        /// </summary>
        [DataMember(Name = "RegisterNumberType", EmitDefaultValue = false)]
        public DataTransmissionRegisterNumberTypeDto RegisterNumberType { get; set; }

        /// <summary>
        /// 寄存器个数变量
        /// </summary>
        [DataMember(Name = "NumberVariableAddress", EmitDefaultValue = false)]
        public AddressInfoDto NumberVariableAddress { get; set; }

        /// <summary>
        /// 寄存器个数常量
        /// </summary>
        [DataMember(Name = "NumberConstant", EmitDefaultValue = false)]
        public int NumberConstant { get; set; }

        /// <summary>
        /// 源位指针
        /// </summary>
        [DataMember(Name = "SourceBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto SourceBitAddress { get; set; }

        /// <summary>
        /// 源字指针
        /// </summary>
        [DataMember(Name = "SourceWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto SourceWordAddress { get; set; }

        /// <summary>
        /// 目的位指针
        /// </summary>
        [DataMember(Name = "TargetBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto TargetBitAddress { get; set; }

        /// <summary>
        /// 目的字指针
        /// </summary>
        [DataMember(Name = "TargetWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto TargetWordAddress { get; set; }

        /// <summary>
        /// 是否启用传送数据类型
        /// </summary>
        [DataMember(Name = "IsUseTransportDatatype", EmitDefaultValue = false,Order = 1)]
        public bool IsUseTransportDatatype { get; set; }

        /// <summary>
        /// 传送数据类型
        /// </summary>
        [DataMember(Name = "TransferDataTypeDto", EmitDefaultValue = false, Order = 1)]
        public TransferDataTypeDto TransportDataType { get; set; }

        /// <summary>
        /// Version is an int that is not written when it is 0, so data without a Version element
        /// reads back as 0.
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }
    }
}
