using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 图形旋转角度。
    /// </summary>
    [DataContract(Name = "GraphicsAngle", Namespace = DataContractConstants.Namespace)]
    public class GraphicsAngleDto
    {
        /// <summary>
        /// 开始角度。
        /// </summary>
        [DataMember(Name = "StartAngle", EmitDefaultValue = false)]
        public double StartAngle { get; set; }

        /// <summary>
        /// 结束角度。
        /// </summary>
        [DataMember(Name = "EndAngle", EmitDefaultValue = false)]
        public double EndAngle { get; set; }

    }
}
