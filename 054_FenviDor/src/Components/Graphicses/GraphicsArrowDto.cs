using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 图形箭头。
    /// </summary>
    [DataContract(Name = "GraphicsArrow", Namespace = DataContractConstants.Namespace)]
    public class GraphicsArrowDto
    {
        /// <summary>
        /// 是否启用图形箭头。
        /// </summary>
        [DataMember(Name = "UseArrow", EmitDefaultValue = false)]
        public bool UseArrow { get; set; } = false;

        /// <summary>
        /// 箭头类型。
        /// </summary>
        [DataMember(Name = "ArrowStyle", EmitDefaultValue = false)]
        public ArrowStyleTypeDto ArrowStyle { get; set; }

    }
}
