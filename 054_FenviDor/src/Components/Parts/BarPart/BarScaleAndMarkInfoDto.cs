namespace FenviDor.Components.Parts.BarPart
{
    using System.Runtime.Serialization;
    using FenviDor.Components.Graphicses;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 柱状等图元的刻度与标记
    /// </summary>
    [DataContract(Name="BarScaleAndMarkInfo",Namespace=DataContractConstants.Namespace)]
    public class BarScaleAndMarkInfoDto
    {
        /// <summary>
        /// 是否展示标记
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsShowPercentage { get; set; }

        /// <summary>
        /// 字体信息单元信息
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FontInfoDto FontInfo { get; set; }

        /// <summary>
        /// 柱状图和扇形柱状图的刻度与标记
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ScalePropertyInfoDto ScalePropertyInfo { get; set; }
    }
}
