namespace FenviDor.Components.Parts.DataBlockPart
{
    using System.Runtime.Serialization;
    using FenviDor.Models.HMI;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Media;

    /// <summary>
    ///  数据块图元的基本信息。
    /// </summary>
    [DataContract(Name="DataBlockInfo",Namespace=DataContractConstants.Namespace)]
    public class DataBlockInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 数据块图元的曲线常规设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataBlockNormalInfoDto DataBlockNormalInfo { get; set; }

        /// <summary>
        /// 数据块图元的曲线设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataBlockChannelInfoDto DataBlockChannelInfo { get; set; }

        /// <summary>
        /// 数据块图元的刻度设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DataBlockScaleInfoDto DataBlockScaleInfo {get;set;}

		/// <summary>
		/// 图元配置显示
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public DisplaySettingsWithConditionInfoDto DisplaySettings{ get; set; }
    }
}
