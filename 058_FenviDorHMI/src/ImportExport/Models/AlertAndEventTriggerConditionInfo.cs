/*
 * Holds one row of an alert-and-event trigger condition as flat auto-properties with no logic.
 * After Id, Sn, Type and ConditionMode comes a bit condition with its index flag and one register
 * address: device, register name, station, main, sub and block address, and index offset, each
 * tagged with a single plain key. Then come operand A and operand B, each made of a constant flag,
 * a constant value and a full register address, joined by a Logic string. Operand address fields
 * share the A or B primary key and differ only by ExtraKey. Those ExtraKey values are the same
 * keys the plain address fields use as their only key.
 */
using System;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// Implements IModuleBaseInfo. The key names do not all follow the property names: Type carries
    /// the Operator key and ConditionMode carries the RegisterType key, so searching by one name
    /// will not find the other. Operands A and B are parallel field for field, so a change to one
    /// side has to be repeated on the other. Flags such as IsBitIndex, IsConstantA and IsConstantB
    /// are strings. ConstantA and ConstantB are nullable doubles and the address parts are nullable
    /// ints or uints, so an empty entry is null rather than 0; only Sn is non-nullable.
    /// </summary>
    public class AlertAndEventTriggerConditionInfo : IModuleBaseInfo{
        /// <summary>
        /// ID
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Id)]
        public string Id { get; set; }


        /// <summary>
        /// 序号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Sn)]
        public int Sn { get; set; }

        /// <summary>
        /// 控制类型
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Operator)]
        public string Type { get; set; }

        /// <summary>
        /// 寄存器类型
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_RegisterType)]
        public string ConditionMode { get; set; }


        /// <summary>
        /// 触发条件
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitCondition)]
        public string BitCondition { get; set; }
        /// <summary>
        /// 启用位索引地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_UseBitIndex)]
        public string IsBitIndex { get; set; }



        /// <summary>
        /// 设备
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Device)]
        public string Device { get; set; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_RegName)]
        public string RegisterName { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Station)]
        public int? Station { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_MainAddress)]
        public uint? MainAddress { get; set; }

        /// <summary>
        /// 副地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_SubAddress)]
        public uint? SubAddress { get; set; }

        /// <summary>
        /// 块地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BlockAddress)]
        public uint? BlockAddressIndex { get; set; }

        /// <summary>
        /// 索引偏移
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_AddressOffset)]
        public int? IndexAddressOffset { get; set; }



        /// <summary>
        /// 表达式A为常量
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_AIsConstant)]
        public string IsConstantA { get; set; }

        /// <summary>
        /// A值
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_AValue)]
        public double? ConstantA { get; set; }

        /// <summary>
        /// 运算对象A（A）
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Device)]
        public string ConditionADevice { get; set; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_RegName)]
        public string ConditionARegisterName { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Station)]
        public int? ConditionAStation { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_MainAddress)]
        public uint? ConditionAMainAddress { get; set; }

        /// <summary>
        /// 副地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_SubAddress)]
        public uint? ConditionASubAddress { get; set; }

        /// <summary>
        /// 块地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_BlockAddress)]
        public uint? ConditionABlockAddressIndex { get; set; }

        /// <summary>
        /// 索引偏移
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_A, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_AddressOffset)]
        public int? ConditionAIndexAddressOffset { get; set; }

        

        /// <summary>
        /// 逻辑运算符
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_LogicAB)]
        public string Logic { get; set; }


        /// <summary>
        /// 表达式B为常量
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BIsConstant)]
        public string IsConstantB { get; set; }

        /// <summary>
        /// B值
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BValue)]
        public double? ConstantB { get; set; }

        /// <summary>
        /// 运算对象B
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Device)]
        public string ConditionBDevice { get; set; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_RegName)]
        public string ConditionBRegisterName { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Station)]
        public int? ConditionBStation { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_MainAddress)]
        public uint? ConditionBMainAddress { get; set; }

        /// <summary>
        /// 副地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_SubAddress)]
        public uint? ConditionBSubAddress { get; set; }

        /// <summary>
        /// 块地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_BlockAddress)]
        public uint? ConditionBBlockAddressIndex { get; set; }

        /// <summary>
        /// 索引偏移
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_B, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_AddressOffset)]
        public int? ConditionBIndexAddressOffset { get; set; }
    }
}
