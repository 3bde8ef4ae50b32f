/*
 * Data contract holding the general settings of a trend chart: sample count, direction, scroll
 * bar, roll-back behavior, pause and cursor addresses, zoom options, refresh and time-span
 * settings, and history display. The serialized element sequence runs through the unordered
 * members first and then Orders 1 through 6, with names sorted alphabetically inside each group.
 * Any member holding its type's default is left out on write.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.TrendChartPart
{
    [DataContract(Name = "TrendChartNormalInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class TrendChartNormalInfoDto
    {
        #region 采样设置

        /// <summary>
        /// A MaxSamples of 0 is not written and reads back as 0; no range is enforced here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MaxSamples { get; set; }

        #endregion

        #region 功能设置

        /// <summary>
        /// 趋势图方向
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TrendChartDirectionTypeDto Direction { get; set; }

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsScrollBar { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 是否折返画面
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsRollBack { get; set; }

        /// <summary>
        /// 折返点
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int RollBackPoint { get; set; }

        /// <summary>
        /// 是否折返画面 - 支持不等点留空
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsDelimitScreen { get; set; }

        /// <summary>
        /// 暂停地址
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto PauseAddress { get; set; }

        /// <summary>
        /// 是否启用光标
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsUseCursor { get; set; }

        /// <summary>
        /// 光标可见性
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto CursorVisibility { get; set; }

        /// <summary>
        /// 光标颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CursorColor { get; set; }

        /// <summary>
        /// 光标数据源
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto CursorDataArea { get; set; }

        /// <summary>
        /// 允许画面双指缩放
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsTwoTouchZoom { get; set; }

        /// <summary>
        /// 启用寄存器控制
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsRegisterControlZoom { get; set; }

        /// <summary>
        /// 隔离缩放
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto RegisterControlZoom { get; set; }

        /// <summary>
        /// Order 1 places IsUseZoom together with Version after the unordered members. Sorted by
        /// name, IsUseZoom precedes Version.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public bool IsUseZoom { get; set; }

        #endregion

        #region 文件历史记录

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 1)]
        public int Version { get; set; }

        #endregion

        #region 刷新设置

        /// <summary>
        /// In Order 2, sorting by name puts AutoRecoverTime before IsRefresh in the element
        /// sequence, whatever their declaration order.
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public bool IsRefresh { get; set; }

        [DataMember(EmitDefaultValue = false,Order = 2)]
        public int AutoRecoverTime { get; set; }

        /// <summary>
        /// Order 3 likewise emits IsTimeSpan before TimeSpan, because the serializer sorts by
        /// member name and not by position in the class.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public int TimeSpan { get; set; }
        
        [DataMember(EmitDefaultValue = false,Order = 3)]
        public bool IsTimeSpan { get; set; }

        /// <summary>
        /// Order 4 pairs the time-span value type with its address. TimeSpanAddress is written
        /// before TimeSpanType by name order, and a null address is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesTypeDto TimeSpanType { get; set; }

        [DataMember(EmitDefaultValue = false,Order = 4)]
        public Models.HMI.AddressInfoDto TimeSpanAddress { get; set; }

        /// <summary>
        /// In Order 5, BrowserAddress is emitted before UseBrowserReg for the same name-ordering
        /// reason.
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 5)]
        public bool UseBrowserReg { get; set; }

        [DataMember(EmitDefaultValue = false,Order = 5)]
        public Models.HMI.AddressInfoDto BrowserAddress { get; set; }

        /// <summary>
        /// DisplayType is serialized under the name TrendChartDisplayType. That name decides its
        /// position in Order 6, after HistoryFileAddress.
        /// </summary>
        [DataMember(Name = "TrendChartDisplayType", EmitDefaultValue = false, Order = 6)]
        public TrendChartDisplayTypeDto DisplayType { get; set; }

        [DataMember(EmitDefaultValue = false,Order = 6)]
        public FenviDor.Hmi.Address.AddressDto HistoryFileAddress { get; set; }
        #endregion
    }
}
