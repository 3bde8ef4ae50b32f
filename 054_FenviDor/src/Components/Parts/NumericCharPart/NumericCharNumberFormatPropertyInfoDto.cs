using FenviDor.Models.HMI;
using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件数值格式属性 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharNumberFormatPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharNumberFormatPropertyInfoDto
    {
        /// <summary>
        /// 是否可用
        /// </summary>
        [DataMember(Name = "IsEnabled", EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 是否密码
        /// </summary>
        [DataMember(Name = "IsPassword", EmitDefaultValue = false)]
        public bool IsPassword { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public NumericCharDataTypeDto DataType { get; set; }

        /// <summary>
        /// 整数部分
        /// </summary>
        [DataMember(Name = "IntegerValue", EmitDefaultValue = false)]
        public byte IntegerValue { get; set; }

        /// <summary>
        /// 小数部分
        /// </summary>
        [DataMember(Name = "DecimalValue", EmitDefaultValue = false)]
        public byte DecimalValue { get; set; }

        /// <summary>
        /// 表示正号
        /// </summary>
        [DataMember(Name = "IsShowPlus", EmitDefaultValue = false)]
        public bool IsShowPlus { get; set; }

        /// <summary>
        /// 0显示在整数部分之前
        /// </summary>
        [DataMember(Name = "IsShowBeforeZero", EmitDefaultValue = false)]
        public bool IsShowBeforeZero { get; set; }

        /// <summary>
        /// 数值限制
        /// </summary>
        [DataMember(Name = "IsNumericalLimit", EmitDefaultValue = false)]
        public bool IsNumericalLimit { get; set; }

        /// <summary>
        /// 下限类别
        /// </summary>
        [DataMember(Name = "MinValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto MinValueType { get; set; }

        /// <summary>
        /// 上限类别
        /// </summary>
        [DataMember(Name = "MaxValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto MaxValueType { get; set; }

        /// <summary>
        /// 下限常数
        /// </summary>
        [DataMember(Name = "MinValueConstant", EmitDefaultValue = false)]
        public double MinValueConstant { get; set; }

        /// <summary>
        /// 上限常数
        /// </summary>
        [DataMember(Name = "MaxValueConstant", EmitDefaultValue = false)]
        public double MaxValueConstant { get; set; }

        /// <summary>
        /// 下限变数
        /// </summary>
        [DataMember(Name = "MinValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto MinValueVariable { get; set; }

        /// <summary>
        /// 上限变数
        /// </summary>
        [DataMember(Name = "MaxValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto MaxValueVariable { get; set; }

        /// <summary>
        /// 超过上限
        /// </summary>
        [DataMember(Name = "IsExceedUpperLimit", EmitDefaultValue = false)]
        public bool IsExceedUpperLimit { get; set; }

        /// <summary>
        /// 超过下限
        /// </summary>
        [DataMember(Name = "IsLowerLowerLimit", EmitDefaultValue = false)]
        public bool IsLowerLowerLimit { get; set; }

        /// <summary>
        /// 超过下限则闪烁
        /// </summary>
        [DataMember(Name = "IsTwinkleWhenLowerLimit", EmitDefaultValue = false)]
        public bool IsTwinkleWhenLowerLimit { get; set; }

        /// <summary>
        /// 超过上限则闪烁
        /// </summary>
        [DataMember(Name = "IsTwinkleWhenUpperLimit", EmitDefaultValue = false)]
        public bool IsTwinkleWhenUpperLimit { get; set; }

        /// <summary>
        /// 超过上限时颜色
        /// </summary>
        [DataMember(Name = "UpperLimitColor", EmitDefaultValue = false)]
        public string UpperLimitColor { get; set; }

        /// <summary>
        /// 超过下限时颜色
        /// </summary>
        [DataMember(Name = "LowerLimitColor", EmitDefaultValue = false)]
        public string LowerLimitColor { get; set; }

        /// <summary>
        /// 数值演算
        /// </summary>
        [DataMember(Name = "IsNumericalComputation", EmitDefaultValue = false)]
        public bool IsNumericalComputation { get; set; }

        /// <summary>
        /// 演算类型
        /// </summary>
        [DataMember(Name = "ComputationType", EmitDefaultValue = false)]
        public NumericalComputationTypeDto ComputationType { get; set; }

        /// <summary>
        /// 比例最小值
        /// </summary>
        [DataMember(Name = "ProportionMinValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto ProportionMinValueType { get; set; }

        /// <summary>
        /// 比例最大值
        /// </summary>
        [DataMember(Name = "ProportionMaxValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto ProportionMaxValueType { get; set; }

        /// <summary>
        /// 比例最小值常数
        /// </summary>
        [DataMember(Name = "ProportionMinValueConstant", EmitDefaultValue = false)]
        public double ProportionMinValueConstant { get; set; }

        /// <summary>
        /// 比例最大值常数
        /// </summary>
        [DataMember(Name = "ProportionMaxValueConstant", EmitDefaultValue = false)]
        public double ProportionMaxValueConstant { get; set; }

        /// <summary>
        /// 比例最小值变数
        /// </summary>
        [DataMember(Name = "ProportionMinValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto ProportionMinValueVariable { get; set; }

        /// <summary>
        /// 比例最大值变数
        /// </summary>
        [DataMember(Name = "ProportionMaxValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto ProportionMaxValueVariable { get; set; }

        /// <summary>
        /// 倍率类型
        /// </summary>
        [DataMember(Name = "ZoomValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto ZoomValueType { get; set; }

        /// <summary>
        /// 偏移类型
        /// </summary>
        [DataMember(Name = "OffsetValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto OffsetValueType { get; set; }

        /// <summary>
        /// 倍率常数
        /// </summary>
        [DataMember(Name = "ZoomValueConstant", EmitDefaultValue = false)]
        public double ZoomValueConstant { get; set; }

        /// <summary>
        /// 偏移常数
        /// </summary>
        [DataMember(Name = "OffsetValueConstant", EmitDefaultValue = false)]
        public double OffsetValueConstant { get; set; }

        /// <summary>
        /// 倍率变数
        /// </summary>
        [DataMember(Name = "ZoomValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto ZoomValueVariable { get; set; }

        /// <summary>
        /// 偏移变数
        /// </summary>
        [DataMember(Name = "OffsetValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto OffsetValueVariable { get; set; }

        /// <summary>
        /// 逻辑演算
        /// </summary>
        [DataMember(Name = "LogicType", EmitDefaultValue = false)]
        public NumericalLogicTypeDto LogicType { get; set; }

        /// <summary>
        /// 演算值类型
        /// </summary>
        [DataMember(Name = "LogicValueType", EmitDefaultValue = false)]
        public NumericCharValueTypeDto LogicValueType { get; set; }

        /// <summary>
        /// 演算值常数
        /// </summary>
        [DataMember(Name = "LogicValueConstant", EmitDefaultValue = false)]
        public double LogicValueConstant { get; set; }

        /// <summary>
        /// 演算值变数
        /// </summary>
        [DataMember(Name = "LogicValueVariable", EmitDefaultValue = false)]
        public AddressInfoDto LogicValueVariable { get; set; }

        /// <summary>
        /// 符号偏移类型
        /// </summary>
        [DataMember(Name = "OffSetValueType", EmitDefaultValue = false)]
        public OffSetTypeDto OffSetValueType { get; set; }

        /// <summary>
        /// 符号偏移值
        /// </summary>
        [DataMember(Name = "OffSetValue", EmitDefaultValue = false)]
        public byte OffSetValue { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 输入时宏
        /// </summary>
        [DataMember(Name = "InputMacro", EmitDefaultValue = false, Order = 1)]
        public Guid InputMacro { get; set; }

        /// <summary>
        /// 输出时宏
        /// </summary>
        [DataMember(Name = "OutputMacro", EmitDefaultValue = false, Order = 1)]
        public Guid OutputMacro { get; set; }
    }
}
