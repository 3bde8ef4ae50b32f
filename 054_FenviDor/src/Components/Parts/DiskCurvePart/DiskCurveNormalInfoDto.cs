using System;
using System.Runtime.Serialization;
using FenviDor.HMI;
using FenviDor.Models.HMI;


namespace FenviDor.Components.Parts.DiskCurvePart
{
    /// <summary>
    ///  磁盘走纸曲线组件通用信息
    /// </summary>
    [DataContract(Name = "DiskCurveNormalInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class DiskCurveNormalInfoDto
    {
        #region property

        /// <summary>
        /// 是否触发开始位置变量
        /// </summary>
        [DataMember(Name = "IsStartPositionVar", EmitDefaultValue = false)]
        public bool IsStartPositionVar { get; set; }

        /// <summary>
        /// 开始位置地址
        /// </summary>
        [DataMember(Name = "StarPositionAddress", EmitDefaultValue = false)]
        public AddressInfoDto StarPositionAddress { get; set; }

        /// <summary>
        /// 开始位置类型
        /// </summary>
        [DataMember(Name = "StartPositionType", EmitDefaultValue = false)]
        public DiskCurveStartPositionTypeDto StartPositionType { get; set; }

        /// <summary>
        /// 是否触发时长变量
        /// </summary>
        [DataMember(Name = "IsTimeVar", EmitDefaultValue = false)]
        public bool IsTimeVar { get; set; }

        /// <summary>
        /// 时长
        /// </summary>
        [DataMember(Name = "Scale", EmitDefaultValue = false)]
        public int Scale { get; set; }

        /// <summary>
        /// 图形时长
        /// </summary>
        [DataMember(Name = "TimeLength", EmitDefaultValue = false)]
        public int TimeLength { get; set; }

        /// <summary>
        /// 暂停控制地址
        /// </summary>
        [DataMember(Name = "PauseAddress", EmitDefaultValue = false)]
        public AddressInfoDto PauseAddress { get; set; }

        /// <summary>
        /// 时长控制地址
        /// </summary>
        [DataMember(Name = "TimeLengthAddress", EmitDefaultValue = false)]
        public AddressInfoDto TimeLengthAddress { get; set; }

        /// <summary>
        /// 是否绘制游标
        /// </summary>
        [DataMember(Name = "IsUseCursor", EmitDefaultValue = false)]
        public bool IsUseCursor { get; set; }

        /// <summary>
        /// 光标可见性
        /// </summary>
        [DataMember(Name = "CursorVisibility", EmitDefaultValue = false)]
        public AddressInfoDto CursorVisibility { get; set; }

        /// <summary>
        /// 游标颜色
        /// </summary>
        [DataMember(Name = "CursorColor", EmitDefaultValue = false)]
        public string CursorColor { get; set; }

        /// <summary>
        /// 游标数据显示区域
        /// </summary>
        [DataMember(Name = "CursorDataArea", EmitDefaultValue = false)]
        public AddressInfoDto CursorDataArea { get; set; }

        /// <summary>
        /// 双指缩放
        /// </summary>
        [DataMember(Name = "IsTwoTouchZoom", EmitDefaultValue = false)]
        public bool IsTwoTouchZoom { get; set; }

        /// <summary>
        /// 控制时间片缩放
        /// </summary>
        [DataMember(Name = "IsRegisterControlZoom", EmitDefaultValue = false)]
        public bool IsRegisterControlZoom { get; set; }

        /// <summary>
        /// 缩放寄存器
        /// </summary>
        [DataMember(Name = "RegisterControlZoom", EmitDefaultValue = false)]
        public AddressInfoDto RegisterControlZoom { get; set; }

        /// <summary>
        /// 是否使用滚动
        /// </summary>
        [DataMember(Name = "IsUseZoom", EmitDefaultValue = false)]
        public bool IsUseZoom { get; set; }
        
        #endregion property

        #region Extended

        /// <summary>
        /// 是否使用滚动寄存器
        /// 当启用滚动寄存器时，时间片不能缩放
        /// </summary>
        [DataMember(Name = "UseBrowserReg", Order = 1, EmitDefaultValue = false)]
        public bool UseBrowserReg { get; set; }

        /// <summary>
        /// 滚动寄存器地址
        /// </summary>
        [DataMember(Name = "BrowserAddress", Order = 1, EmitDefaultValue = false)]
        public AddressInfoDto BrowserAddress { get; set; }
        
        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// 是否使用向前翻寄存器
        /// </summary>
        [DataMember(Name = "UsePreReg", Order = 2, EmitDefaultValue = false)]
        public bool UsePreReg { get; set; }

        /// <summary>
        /// 向前翻寄存器地址
        /// </summary>
        [DataMember(Name = "PreAddress", Order = 2, EmitDefaultValue = false)]
        public AddressInfoDto PreAddress { get; set; }

        /// <summary>
        /// 是否使用向后翻寄存器
        /// </summary>
        [DataMember(Name = "UseNexReg", Order = 2, EmitDefaultValue = false)]
        public bool UseNexReg { get; set; }

        /// <summary>
        /// 向后翻寄存器地址
        /// </summary>
        [DataMember(Name = "NexAddress", Order = 2, EmitDefaultValue = false)]
        public AddressInfoDto NexAddress { get; set; }

        /// <summary>
        /// 天长度值
        /// </summary>
        [DataMember(Name = "DayLength", Order = 3, EmitDefaultValue = false)]
        public int DayLength { get; set; }

        /// <summary>
        /// 是否时间校正
        /// </summary>
        [DataMember(Name = "UseTimeOrigin", Order = 4, EmitDefaultValue = false)]
        public bool UseTimeOrigin { get; set; }
        
        /// <summary>
        /// 时间校正地址
        /// </summary>
        [DataMember(Name = "TimeOriginAddress", Order = 4, EmitDefaultValue = false)]
        public AddressInfoDto TimeOriginAddress { get; set; }

        #endregion Extended
    }
}
