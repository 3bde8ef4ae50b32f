/*
 * Holds one row of alert-and-event action settings as a flat set of auto-properties with no logic
 * of its own, so any checking or conversion happens in the code that fills or reads it. Each
 * property carries a ResourceKey attribute. The bit-trigger address fields all share the BitNotify
 * key and the word-trigger address fields all share the WordNotify key, with an ExtraKey naming
 * the sub-field. The pair of keys, not the primary key alone, tells one field from another. Yes/no
 * settings are kept as strings, and numbers that may be left empty are nullable.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// Implements IModuleBaseInfo and, like the other alert-and-event row classes here, starts with
    /// an Id string and a non-nullable Sn, which reads as 0 when never set. The bit and word
    /// address groups mirror each other field for field: device, register name, station, main, sub
    /// and block address, and index offset. A field added to one group therefore has no counterpart
    /// in the other unless it is added there too, with the matching ExtraKey. BitCondition is a
    /// string whereas WordCondition is a nullable double, so the two trigger conditions cannot
    /// share one conversion. BitPluseTime is a nullable int, spelled as it stands.
    /// </summary>
    public class AlertAndEventActionInfo : IModuleBaseInfo{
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
        /// 宏块
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Marco)]
        public string Macro { get; set; }

        /// <summary>
        /// 弹窗画面
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Window)]
        public string PopupWindow { get; set; }

        /// <summary>
        /// 位触发
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_NotifyBitAddress)]
        public string IsBitAddress { get; set; }
        /// <summary>
        /// 触发条件
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitValue)]
        public string BitCondition { get; set; }
        /// <summary>
        /// 脉宽（秒）
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitPluseTime)]
        public int? BitPluseTime { get; set; }

        /// <summary>
        /// 启用位索引地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_UseBitIndex)]
        public string IsBitIndex { get; set; }


        
        /// <summary>
        /// 设备
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Device)]
        public string BitDevice { get; set; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_RegName)]
        public string BitRegisterName { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Station)]
        public int? BitStation { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_MainAddress)]
        public uint? BitMainAddress { get; set; }

        /// <summary>
        /// 副地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_SubAddress)]
        public uint? BitSubAddress { get; set; }

        /// <summary>
        /// 块地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_BlockAddress)]
        public uint? BitBlockAddressIndex { get; set; }

        /// <summary>
        /// 索引偏移
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BitNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_AddressOffset)]
        public int? BitIndexAddressOffset { get; set; }


        /// <summary>
        /// 字触发
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_NotifyWordAddress)]
        public string IsWordAddress { get; set; }

        /// <summary>
        /// 触发条件
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordValue)]
        public double? WordCondition { get; set; }
        
        /// <summary>
        /// 设备
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Device)]
        public string WordDevice { get; set; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_RegName)]
        public string WordRegisterName { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_Station)]
        public int? WordStation { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_MainAddress)]
        public uint? WordMainAddress { get; set; }

        /// <summary>
        /// 副地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_SubAddress)]
        public uint? WordSubAddress { get; set; }

        /// <summary>
        /// 块地址
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_BlockAddress)]
        public uint? WordBlockAddressIndex { get; set; }

        /// <summary>
        /// 索引偏移
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_WordNotify, ExtraKey = HMIConfigurationResKeys.AlertAndEvent_Export_AddressOffset)]
        public int? WordIndexAddressOffset { get; set; }
    }
}
