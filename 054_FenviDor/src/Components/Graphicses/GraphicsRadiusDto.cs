using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 圆角。
    /// </summary>
    [DataContract(Name = "GraphicsRadius", Namespace = DataContractConstants.Namespace)]
    public class GraphicsRadiusDto
    {
        /// <summary>
        /// 是否启用圆角。
        /// </summary>
        [DataMember(Name = "UseRadius", EmitDefaultValue = false)]
        public bool UseRadius { get; set; }

        /// <summary>
        /// 圆角类型。
        /// </summary>
        [DataMember(Name = "RadiusType", EmitDefaultValue = false)]
        public RadiusTypeDto RadiusType { get; set; }

        /// <summary>
        /// 圆角半径。
        /// </summary>
        [DataMember(Name = "Radius", EmitDefaultValue = false)]
        public double Radius { get; set; }

    }
}
