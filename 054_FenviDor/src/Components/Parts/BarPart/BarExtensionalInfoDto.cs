namespace FenviDor.Components.Parts.BarPart
{
    using System.Runtime.Serialization;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 柱状图元的外观设置
    /// </summary>
    [DataContract(Name = "BarExtensionalInfo", Namespace = DataContractConstants.Namespace)]
    public class BarExtensionalInfoDto
    {
        /// <summary>
        /// 通用柱状图形状信息
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarShapeDto BarShape { get; set; }
        /// <summary>
        /// 柱状图类型信息
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarTypeDto BarType { get; set; }
        /// <summary>
        /// 棒状柱状图方向
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarClavateDirectionDto ClavateDirection { get; set; }
        /// <summary>
        /// 扇形柱状图方向
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarSectorDirectionDto SectorDirection { get; set; }
        /// <summary>
        /// 使用边框色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool UseBorderColor { get; set; }
        /// <summary>
        /// 边框颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string BorderColor { get; set; }

        /// <summary>
       /// 是否使用背景色
       /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool UseBackground { get; set; }

       /// <summary>
       /// 背景色
       /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string Background { get; set; }

       /// <summary>
       /// 前景色
       /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string Forecolor { get; set; }

        /// <summary>
        /// 零位分割
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public double Origin { get; set; }

        /// <summary>
        /// 扇形柱状图的角度设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public BarSecterAngleDto Angle { get; set; }

        /// <summary>
        /// 通道的越界报警
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool AlarmAtBound { get; set; }

        /// <summary>
        /// 上界
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataInfoDto TopBound { get; set; }

        /// <summary>
        /// 下界
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataInfoDto BottomBound { get; set; }

        /// <summary>
        /// 上界的前景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string TopBoundForeColor { get; set; }

        /// <summary>
        /// 上界的背景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string TopBoundBackColor { get; set; }

        /// <summary>
        /// 下界的前景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string BottomBoundForeColor { get; set; }

        /// <summary>
        /// 下界的背景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string BottomBoundBackColor { get; set; }

        /// <summary>
        /// 闪烁
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool BlinkOutTop { get; set; }

        /// <summary>
        /// 闪烁
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool BlinkOutBottom { get; set; }

        /// <summary>
        /// 标记区域
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool MarkingBlock { get; set; }

        /// <summary>
        /// 区域值
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DataInfoDto BlockValue { get; set; }

        /// <summary>
        /// 区域可疑值
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DataInfoDto BlockErrorValue { get; set; }

        /// <summary>
        /// 区域色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string BlockColor { get; set; }

        /// <summary>
        /// 图形填充效果
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public GraphicsFillDto GraphicsFill { get; set; }
    }
}
