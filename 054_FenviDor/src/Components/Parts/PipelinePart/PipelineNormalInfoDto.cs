using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    ///  管道通用信息
    /// </summary>
    [DataContract(Name = "PipelineNormalInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PipelineNormalInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 管道宽度
        /// </summary>
        [DataMember(Name = "PipeWidth", EmitDefaultValue = false)]
        public int PipeWidth { get; set; }

        /// <summary>
        /// 管道厚度
        /// </summary>
        [DataMember(Name = "PipeTickness", EmitDefaultValue = false)]
        public int PipeTickness { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [DataMember(Name = "PipeBorderColor", EmitDefaultValue = false)]
        public string PipeBorderColor { get; set; }

        /// <summary>
        /// 填充色
        /// </summary>
        [DataMember(Name = "Fill", EmitDefaultValue = false)]
        public GraphicsFillDto Fill { get; set; }

        /// <summary>
        /// 管道方向
        /// </summary>
        [DataMember(Name = "PipeDirection", EmitDefaultValue = false)]
        public PipelineDirectionTypeDto PipeDirection { get; set; }
    }
}
