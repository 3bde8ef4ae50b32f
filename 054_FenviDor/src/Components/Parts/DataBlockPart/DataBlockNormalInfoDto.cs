namespace FenviDor.Components.Parts.DataBlockPart
{
    using System.Runtime.Serialization;
    using FenviDor.Models.HMI;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Media;

    /// <summary>
    /// 数据块窗口的常规设置
    /// </summary>
    [DataContract(Name="DataBlockNormalInfo",Namespace=DataContractConstants.Namespace)]
    public class DataBlockNormalInfoDto
    {
        /// <summary>
        /// 采样点数量
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int SamplesCount { get; set; }

        /// <summary>
        /// 数据块的走向
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataBlockDirectionTypeDto Direction { get; set; }

        /// <summary>
        /// 滚动条
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsScrollBar { get; set; }

        /// <summary>
        /// 滚动条的宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 分屏
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsDelimitScreen { get; set; }

        /// <summary>
        /// 模式框
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public ModeBoxInfoDto ModeBoxInfo { get; set; }

        /// <summary>
        /// 停止控制
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsStopControl { get; set; }

        /// <summary>
        /// 停止控制
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto StopControl { get; set; }

        /// <summary>
        /// 清除控制
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsClearControl { get; set; }

        /// <summary>
        /// 清除控制
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto ClearControl { get; set; }

        /// <summary>
        /// 使用游标
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsUseCursor { get; set; }

        /// <summary>
        /// 游标可视
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto CursorVisibility { get; set; }

        /// <summary>
        /// 游标颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string CursorColor { get; set; }

        /// <summary>
        /// 游标数据区域
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto CursorDataArea { get; set; }

        /// <summary>
        /// 使用缩放
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsUseZoom { get; set; }

        /// <summary>
        /// 双触点缩放
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsTwoTouchZoom { get; set; }

        /// <summary>
        /// 按手点顺序寄存器
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsRegisterControlZoom { get; set; }

        /// <summary>
        /// 按手点顺序寄存器
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public AddressInfoDto RegisterControlZoom { get; set; }
    }
}
