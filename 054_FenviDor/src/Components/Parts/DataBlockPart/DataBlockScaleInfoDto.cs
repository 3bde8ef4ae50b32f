namespace FenviDor.Components.Parts.DataBlockPart
{
    using System.Runtime.Serialization;
    using FenviDor.Models.HMI;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Media;

    /// <summary>
    /// 数据块的刻度设置
    /// </summary>
    [DataContract(Name="DataBlockScaleInfo",Namespace=DataContractConstants.Namespace)]
    public class DataBlockScaleInfoDto
    {
        /// <summary>
        /// 使用背景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsBackgroundColor { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string BackgroundColor { get; set; }

        /// <summary>
        /// 刻度使用背景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsScaleAeraColor { get; set; }

        /// <summary>
        /// 刻度背景色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string ScaleAeraColor { get; set; }

        /// <summary>
        /// 使用X轴刻度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsXAxisScale { get; set; }

        /// <summary>
        /// X轴主刻度等分
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int XMainScaleBisection { get; set; }

        /// <summary>
        /// X轴主刻度边长
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int XMainScaleLength { get; set; }

        /// <summary>
        /// X轴主刻度颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string XAxisColor { get; set; }

        /// <summary>
        /// 使用X轴子刻度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsXAxisSubScale{ get; set; }

        /// <summary>
        /// X轴子刻度等分
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int XSubScaleBisection { get; set; }

        /// <summary>
        /// X轴子刻度边长
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int XSubScaleLength { get; set; }

        /// <summary>
        /// X轴显示网络
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsXShowGird { get; set; }

        /// <summary>
        /// X轴网格颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string XGridColor { get; set; }

        /// <summary>
        /// X轴网格宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public double XGridWidth { get; set; }

        /// <summary>
        /// X轴网格类型
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DashStyleTypeDto XGridType { get; set; }

        /// <summary>
        /// X轴使用标记
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsXMark { get; set; }

        /// <summary>
        /// X轴标记字体
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public FontInfoDto XFontInfo { get; set; }

        /// <summary>
        /// 使用Y轴刻度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsYAxisScale { get; set; }

        /// <summary>
        /// Y轴主刻度等分
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int YMainScaleBisection { get; set; }

        /// <summary>
        /// Y轴主刻度边长
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int YMainScaleLength { get; set; }

        /// <summary>
        /// Y轴主刻度颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string YAxisColor { get; set; }

        /// <summary>
        /// 使用Y轴子刻度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsYAxisSubScale{ get; set; }

        /// <summary>
        /// Y轴子刻度等分
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int YSubScaleBisection { get; set; }

        /// <summary>
        /// Y轴子刻度边长
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int YSubScaleLength { get; set; }

        /// <summary>
        /// Y轴显示网络
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsYShowGird { get; set; }

        /// <summary>
        /// Y轴网格颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string YGridColor { get; set; }

        /// <summary>
        /// Y轴网格宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public double YGridWidth { get; set; }

        /// <summary>
        /// Y轴网格类型
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DashStyleTypeDto YGridType { get; set; }

        /// <summary>
        /// Y轴使用标记
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsYMark{ get; set; }

        /// <summary>
        /// Y轴整数部份位数
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int YInteger { get; set; }

        /// <summary>
        /// Y轴小数部份位数
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int YDecimal { get; set; }

        /// <summary>
        /// Y轴标记字体
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public FontInfoDto YFontInfo { get; set; }

		/// <summary>
		/// 最大值最小值设置方式
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DataBlockScaleMinMaxTypeDto MinMaxType{ get; set; }

		/// <summary>
		/// 通道编号
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int ChannelId{ get; set; }

		/// <summary>
		/// 通道最大值
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public double ChannelMaxValue{ get; set; }

		/// <summary>
		/// 通道最大值类型
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public NumberTypeDto ChannelMaxValueType{ get; set; }

		/// <summary>
		/// 通道数据类型
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public DataTypeDto ChannelDataType{get; set;}

		/// <summary>
		/// 通道最小值
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public double ChannelMinValue{get; set;}

		/// <summary>
		/// 通道最小值类型
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public NumberTypeDto ChannelMinValueType {get; set;}

        /// <summary>
        /// 刻度的下界
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public NumberInfoDto Minimum { get; set; }

        /// <summary>
        /// 刻度的上界
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public NumberInfoDto Maximum { get; set; }
    }
}
