using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 创建一个图元的参数。
    /// </summary>
    [DataContract(Name = "GraphicsFill", Namespace = DataContractConstants.Namespace)]
    public class GraphicsFillDto
    {
        /// <summary>
        /// 是否启用填充。
        /// </summary>
        [DataMember(Name = "UseFill", EmitDefaultValue = false)]
        public bool UseFill { get; set; }

        /// <summary>
        /// 是否允许在页面中修改填充。
        /// </summary>
        [DataMember(Name = "FillCanChanged", EmitDefaultValue = false)]
        public bool FillCanChanged { get; set; }

        /// <summary>
        /// 填充的颜色。
        /// </summary>
        [DataMember(Name = "ForegroundFillColor", EmitDefaultValue = false)]
        public string ForegroundFillColor { get; set; }

        /// <summary>
        /// 第二填充的颜色。
        /// </summary>
        [DataMember(Name = "BackgroundFillColor", EmitDefaultValue = false)]
        public string BackgroundFillColor { get; set; }


        /// <summary>
        /// 背景使用样式。
        /// </summary>
        [DataMember(Name = "FillType", EmitDefaultValue = false)]
        public BackgroundFillTypeDto FillType { get; set; }

        /// <summary>
        /// 渐变方向。
        /// </summary>
        [DataMember(Name = "GradientOrientation", EmitDefaultValue = false)]
        public GradientOrientationTypeDto GradientOrientation { get; set; }

        /// <summary>
        /// 渐变类型。
        /// </summary>
        [DataMember(Name = "GradientType", EmitDefaultValue = false)]
        public GradientTypeDto GradientType { get; set; }

        /// <summary>
        /// 贴图路径。
        /// </summary>
        [DataMember(Name = "TextureUri", EmitDefaultValue = false)]
        public string TextureUri { get; set; }
    }
}
