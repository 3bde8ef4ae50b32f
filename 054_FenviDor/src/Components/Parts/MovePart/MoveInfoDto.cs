using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.MovePart
{
    /// <summary>
    /// 动作元件信息 Dtoクラス
    /// </summary>
    [DataContract(Name = "MoveInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class MoveInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 动作元件一般信息
        /// </summary>
        [DataMember(Name = "MovePartNormalInfo", EmitDefaultValue = false)]
        public MovePartNormalInfoDto MovePartNormalInfo { get; set; }

        /// <summary>
        /// 指标属性
        /// </summary>
        [DataMember(Name = "IndicatorProperty", EmitDefaultValue = false)]
        public IndicatorPropertyInfoDto IndicatorProperty { get; set; }

        /// <summary>
        /// 标签属性
        /// </summary>
        [DataMember(Name = "TagProperty", EmitDefaultValue = false)]
        public TagPropertyInfoDto TagProperty { get; set; }

        /// <summary>
        /// 图像属性
        /// </summary>
        [DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphProperty { get; set; }

        /// <summary>
        /// 显示设定属性
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 指标一般设置
        /// </summary>
        [DataMember(Name = "Indicator", EmitDefaultValue = false, Order = 2)]
        public Parts.Indicator.IndicatorDto Indicator { get; set; }

        /// <summary>
        /// 标签一般设置
        /// </summary>
        [DataMember(Name = "Tag", EmitDefaultValue = false, Order = 2)]
        public Parts.Tag.TagDto Tag { get; set; }
    }
}
