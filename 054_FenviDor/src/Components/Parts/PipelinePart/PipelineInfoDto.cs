using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    ///  管道组件信息
    /// </summary>
    [DataContract(Name = "PipelineInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PipelineInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 显示设置信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 流动块设定
        /// </summary>
        [DataMember(Name = "FlowBlockSettings", EmitDefaultValue = false)]
        public FlowBlockNormalInfoDto FlowBlockSettings { get; set; }

        /// <summary>
        /// 管道设定
        /// </summary>
        [DataMember(Name = "PipelineSettings", EmitDefaultValue = false)]
        public PipelineNormalInfoDto PipelineSettings { get; set; }

        /// <summary>
        /// 图符属性
        /// </summary>
        [DataMember(Name = "GraphicsesProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphicsesProperty { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// 动态图符
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", Order = 1, EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }
    }
}
