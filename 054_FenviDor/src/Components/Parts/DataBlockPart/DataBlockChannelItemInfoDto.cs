namespace FenviDor.Components.Parts.DataBlockPart
{
    using System.Runtime.Serialization;
    using FenviDor.Models.HMI;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Media;

    /// <summary>
    /// 数据块的曲线项设置详情
    /// </summary>
    [DataContract(Name="DataBlockChannelItemInfo",Namespace=DataContractConstants.Namespace)]
    public class DataBlockChannelItemInfoDto
    {
        /// <summary>
        /// 地址自动定义
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsAutoAddress { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int ChannelNumber { get; set; }

        /// <summary>
        /// 采样点数
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto SamplesCount { get; set; }

        /// <summary>
        /// 首地址
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto StartAddress { get; set; }

        /// <summary>
        /// 数据格式
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataTypeDto DataType { get; set; }

        /// <summary>
        /// 注释
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string Comment{ get; set; }

        /// <summary>
        /// 使用标记点
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsUseDotMark { get; set; }

        /// <summary>
        /// 标记点颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string DotColor{ get; set; }

        /// <summary>
        /// 标记点大小
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public double DotSize { get; set; }

        /// <summary>
        /// 标记点样式
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public PointTypeDto DotType { get; set; }

        /// <summary>
        /// 使用线条
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsUseLine { get; set; }

        /// <summary>
        /// 线条颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public string LineColor{ get; set; }

        /// <summary>
        /// 线条宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public double LineWidth { get; set; }

        /// <summary>
        /// 线条样式
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DashStyleTypeDto LineDashStyle { get; set; }

        /// <summary>
        /// 使用X轴投影
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool IsUseXProjection { get; set; }

        /// <summary>
        /// 通道的下界
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public NumberInfoDto Minimum { get; set; }

        /// <summary>
        /// 通道的上界
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public NumberInfoDto Maximum { get; set; }
    }
}
