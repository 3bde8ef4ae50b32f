/*
 * Serializable rotation of a graphic, made of a pivot position and an angle, and exposed through
 * IRotate. Default() supplies the starting value. An angle of 0 is not written out, because
 * default values are omitted.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 图形旋转。
    /// </summary>
    [DataContract(Name = "GraphicsRotate", Namespace = DataContractConstants.Namespace)]
    public class GraphicsRotateDto : IRotate
    {
        /// <summary>
        /// 旋转点。
        /// </summary>
        [DataMember(Name = "RotatePosition", EmitDefaultValue = false)]
        public RotatePositionTypeDto RotatePosition { get; set; }

        /// <summary>
        /// 旋转角度。
        /// </summary>
        [DataMember(Name = "Angle", EmitDefaultValue = false)]
        public double Angle { get; set; }

        /// <summary>
        /// 默认值。
        /// </summary>
        /// <returns>返回默认值.</returns>
        [NotNull]
        public static GraphicsRotateDto Default()
        {
            // Only the pivot is set, to the center, while Angle keeps 0, so the default graphic is
            // unrotated around its center. A new instance is returned on each call.
            return new GraphicsRotateDto
                {
                    RotatePosition = RotatePositionTypeDto.Center
                };
        }

    }
}
