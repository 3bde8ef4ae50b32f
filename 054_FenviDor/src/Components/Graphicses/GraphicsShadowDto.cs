using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 创建一个图元的参数。
    /// </summary>
    [DataContract(Name = "GraphicsShadow", Namespace = DataContractConstants.Namespace)]
    public class GraphicsShadowDto
    {
        /// <summary>
        /// 是否启用阴影。
        /// </summary>
        [DataMember(Name = "UseShadow", EmitDefaultValue = false)]
        public bool UseShadow { get; set; }

        /// <summary>
        /// 阴影的颜色。
        /// </summary>
        [DataMember(Name = "ShadowColor", EmitDefaultValue = false)]
        public string ShadowColor { get; set; }

        /// <summary>
        /// 阴影的X轴偏离度。
        /// </summary>
        [DataMember(Name = "ShadowX", EmitDefaultValue = false)]
        public double ShadowX { get; set; }

        /// <summary>
        /// 阴影的Y轴偏离度。
        /// </summary>
        [DataMember(Name = "ShadowY", EmitDefaultValue = false)]
        public double ShadowY { get; set; }



    }
}
