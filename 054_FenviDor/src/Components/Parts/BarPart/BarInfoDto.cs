/*
 * The top-level data contract for a bar graph element. It extends ComponentBaseDto with four
 * separate contracts: the general settings, the appearance, the scale and mark settings, and the
 * conditional display settings. Any of them that is null is left out of the output.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System.Runtime.Serialization;
    using FenviDor.Components.Graphicses;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 柱状图元的基本信息
    /// </summary>
    [DataContract(Name="BarInfo",Namespace=DataContractConstants.Namespace)]
    public class BarInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 柱状图元的常规设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarGenericInfoDto Generic { get; set; }
        
        /// <summary>
        /// 柱状图元的外观设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarExtensionalInfoDto Extensional { get; set; }
        
        /// <summary>
        /// 柱状图元的刻度与标记设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarScaleAndMarkInfoDto BarScaleAndMarkInfo { get; set; }

		/// <summary>
        /// 柱状图元的显示配置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// It is written after all members without an Order. A value of 0 is omitted and reads back
        /// as 0.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// It is in the Order 1 group and is serialized alphabetically before Version. It is
        /// omitted when null.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }
    }
}
