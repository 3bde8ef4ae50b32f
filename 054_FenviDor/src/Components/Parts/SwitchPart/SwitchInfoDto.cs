/*
 * Serializable root description of a switch component, extending ComponentBaseDto. It groups the
 * switch, indicator, tag, graphics, control and display property objects with a version number,
 * and later members for dynamic graphics, the indicator, the tag and the switch settings. It only
 * carries data. TagPropertyInfoDto.ToTag yields the same TagDto type that is stored in Tag, but
 * nothing here calls it.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Text;
using FenviDor.Font;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// After the ComponentBaseDto members, members without an Order are written first in
    /// alphabetical order. The ordered ones follow by rising Order: Version (1), DynamicGraphInfo
    /// (2), then Indicator and Tag (both 3, so alphabetical, with Indicator first), and
    /// SwitchSettings (4). With EmitDefaultValue = false, a Version of 0 and any null property
    /// object are left out entirely. A reader that finds no Version element sees 0.
    /// </summary>
    [DataContract(Name = "SwitchInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 开关DTO
    /// </summary>
    public class SwitchInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 是否拥有指示灯
        /// </summary>
        [DataMember(Name = "IsIndicator", EmitDefaultValue = false)]
        public bool IsIndicator { get; set; }

        /// <summary>
        /// 开关属性
        /// </summary>
        [DataMember(Name = "SwitchProperty", EmitDefaultValue = false)]
        public SwitchPropertyInfoDto SwitchProperty { get; set; }

        /// <summary>
        /// 指示灯属性
        /// </summary>
        [DataMember(Name = "IndicatorProperty", EmitDefaultValue = false)]
        public IndicatorPropertyInfoDto IndicatorProperty { get; set; }

        /// <summary>
        /// 标签属性
        /// </summary>
        [DataMember(Name = "TagProperty", EmitDefaultValue = false)]
        public TagPropertyInfoDto TagProperty { get; set; }

        /// <summary>
        /// 图形属性
        /// </summary>
        [DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphProperty { get; set; }

        /// <summary>
        /// 控制设置属性
        /// </summary>
        [DataMember(Name = "ControlSettingsProperty", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettingsProperty { get; set; }

        /// <summary>
        /// 显示设置
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 动态图形信息
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false, Order = 2)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        /// <summary>
        /// 指示灯
        /// </summary>
        [DataMember(Name = "Indicator", EmitDefaultValue = false, Order = 3)]
        public IndicatorDto Indicator { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        [DataMember(Name = "Tag", EmitDefaultValue = false, Order = 3)]
        public TagDto Tag { get; set; }

        /// <summary>
        /// 开关设置
        /// </summary>
        [DataMember(Name = "SwitchSettings", EmitDefaultValue = false, Order = 4)]
        public SwitchSettingsDto SwitchSettings { get; set; }
    }
}
