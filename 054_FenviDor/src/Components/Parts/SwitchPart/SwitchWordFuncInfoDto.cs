/*
 * Serializable action-list item for a word function. It holds the settings of every word operation
 * in one flat class: an add/subtract step with upper and lower limits and loop and reverse flags,
 * timing, a constant value, ASCII input from a constant or a variable address, a bitwise mode and
 * digit count, and a logic operation with a constant or variable operand. The class has no logic,
 * so it neither checks nor clears members that a given FuncType does not use. Each member is
 * omitted from the serialized form while it holds its type default. Flags such as LoopIsEnabled,
 * ReverseIsEnabled, IsUincode and IsExChangeHLByte read back as false whenever they are absent.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// LagTime and ExecutionTime are double here, whereas AutoCaculateOperationDto stores the
    /// same-named settings as int, so moving values from here to there needs an explicit
    /// conversion. BitwiseDigit is a signed int here but a uint in BitCaculateOperationDto.
    /// LogicConstant is a uint, so a logic constant cannot be negative. AddSubtract, UpperLimit,
    /// LowerLimit and ConstantValue are DataInfoDto objects rather than numbers, and are not
    /// serialized when null. ASCIIVariable, LogicVariable and Address are AddressInfoDto objects,
    /// also dropped when null. A null ASCIIConstant, Content or ShortContent string is dropped the
    /// same way.
    /// </summary>
    [DataContract(Name = "SwitchWordFuncInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 字功能信息DTO
    /// </summary>
    public class SwitchWordFuncInfoDto : SwitchActionListItemBaseDto
    {
        /// <summary>
        /// 执行动作信息
        /// </summary>
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [DataMember(Name = "FuncType", EmitDefaultValue = false)]
        public SwitchWordFuncTypeDto FuncType { get; set; }

        /// <summary>
        /// 循环功能是否启用
        /// </summary>
        [DataMember(Name = "LoopIsEnabled", EmitDefaultValue = false)]
        public bool LoopIsEnabled { get; set; }

        /// <summary>
        /// 返回功能是否启用
        /// </summary>
        [DataMember(Name = "ReverseIsEnabled", EmitDefaultValue = false)]
        public bool ReverseIsEnabled { get; set; }

        /// <summary>
        /// 执行动作后立刻计算
        /// </summary>
        [DataMember(Name = "ImmediatelyAfterAction", EmitDefaultValue = false)]
        public bool ImmediatelyAfterAction { get; set; }

        /// <summary>
        /// 加/减数 
        /// </summary>
        [DataMember(Name = "AddSubtract", EmitDefaultValue = false)]
        public DataInfoDto AddSubtract { get; set; }

        /// <summary>
        /// 上限值
        /// </summary>
        [DataMember(Name = "UpperLimit", EmitDefaultValue = false)]
        public DataInfoDto UpperLimit { get; set; }

        /// <summary>
        /// 下限值
        /// </summary>
        [DataMember(Name = "LowerLimit", EmitDefaultValue = false)]
        public DataInfoDto LowerLimit { get; set; }

        /// <summary>
        /// 延迟动作时间
        /// </summary>
        [DataMember(Name = "LagTime", EmitDefaultValue = false)]
        public double LagTime { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        [DataMember(Name = "ExecutionTime", EmitDefaultValue = false)]
        public double ExecutionTime { get; set; }

        /// <summary>
        /// 常数值
        /// </summary>
        [DataMember(Name = "ConstantValue", EmitDefaultValue = false)]
        public DataInfoDto ConstantValue { get; set; }

        /// <summary>
        /// ASCII码值选择类型
        /// </summary>
        [DataMember(Name = "ASCIIValueType", EmitDefaultValue = false)]
        public SwitchFuncValueTypeDto ASCIIValueType { get; set; }

        /// <summary>
        /// 常数值选择
        /// </summary>
        [DataMember(Name = "ASCIIConstant", EmitDefaultValue = false)]
        public string ASCIIConstant { get; set; }

        /// <summary>
        /// 变量值
        /// </summary>
        [DataMember(Name = "ASCIIVariable", EmitDefaultValue = false)]
        public AddressInfoDto ASCIIVariable { get; set; }

        /// <summary>
        /// Unicode前有0
        /// </summary>
        [DataMember(Name = "IsUincode", EmitDefaultValue = false)]
        public bool IsUincode { get; set; }

        /// <summary>
        /// 高低字节交换
        /// </summary>
        [DataMember(Name = "IsExChangeHLByte", EmitDefaultValue = false)]
        public bool IsExChangeHLByte { get; set; }

        /// <summary>
        /// 比较方式
        /// </summary>
        [DataMember(Name = "BitwiseMode", EmitDefaultValue = false)]
        public SwitchBitwiseModeDto BitwiseMode { get; set; }

        /// <summary>
        /// 位数
        /// </summary>
        [DataMember(Name = "BitwiseDigit", EmitDefaultValue = false)]
        public int BitwiseDigit { get; set; }

        /// <summary>
        /// 逻辑运算方式
        /// </summary>
        [DataMember(Name = "LogicMode", EmitDefaultValue = false)]
        public SwitchLogicModeDto LogicMode { get; set; }

        /// <summary>
        /// 逻辑运算值类型 常量或变量
        /// </summary>
        [DataMember(Name = "LogicValueType", EmitDefaultValue = false)]
        public SwitchFuncValueTypeDto LogicValueType { get; set; }

        /// <summary>
        /// 常量值
        /// </summary>
        [DataMember(Name = "LogicConstant", EmitDefaultValue = false)]
        public uint LogicConstant { get; set; }

        /// <summary>
        /// 变量地址
        /// </summary>
        [DataMember(Name = "LogicVariable", EmitDefaultValue = false)]
        public AddressInfoDto LogicVariable { get; set; }

        /// <summary>
        /// 映像地址
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public AddressInfoDto Address { get; set; }

        /// <summary>
        /// 简略内容
        /// </summary>
        [DataMember(Name = "ShortContent", EmitDefaultValue = false)]
        public string ShortContent { get; set; }
    }
}
