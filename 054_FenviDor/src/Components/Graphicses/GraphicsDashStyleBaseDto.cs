using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 创建一个图元的参数。
    /// </summary>
    [DataContract(Name = "GraphicsDashStyleBase", Namespace = DataContractConstants.Namespace)]
    [KnownType(typeof(GraphicsDashStyleDto))]
    [KnownType(typeof(ScaleGraphicsDashStyleDto))]
    [KnownType(typeof(FenviDor.Hmi.ExtendedGraphicsDashStyleDto))]
    public class GraphicsDashStyleBaseDto
    {
        /// <summary>
        /// 是否启用线条。
        /// </summary>
        [DataMember(Name = "IsLineUsed", EmitDefaultValue = false)]
        public bool IsLineUsed { get; set; }

        /// <summary>
        /// 线条的颜色。
        /// </summary>
        [DataMember(Name = "LineColor", EmitDefaultValue = false)]
        public string LineColor { get; set; }

        /// <summary>
        /// 线条宽度。
        /// </summary>
        [DataMember(Name = "LineWidth", EmitDefaultValue = false)]
        public double LineWidth { get; set; }

        /// <summary>
        /// 线条的样式。
        /// </summary>
        [DataMember(Name = "LineDashStyle", EmitDefaultValue = false)]
        public DashStyleTypeDto LineDashStyle { get; set; }

        /// <summary>
        /// 是否可以在页面中修改线条样式。
        /// </summary>
        [DataMember(Name = "LineCanChanged", EmitDefaultValue = false)]
        public bool LineCanChanged { get; set; }

    }
}
