/*
 * Holds a sector ring's geometry and styling: border, angle, scale, position, rotation, fill and
 * shadow. Position and rotation are also exposed through INormalInfo, so shared graphics code can
 * read them without knowing this type.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "SectorRingNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class SectorRingNormalInfoDto : INormalInfo
    {
        [DataMember(Name = "BorderStyle", EmitDefaultValue = false)]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        [DataMember(Name = "Angle", EmitDefaultValue = false)]
        public GraphicsAngleDto Angle { get; set; }

        /// <summary>
        /// A Scale of 0 is omitted when written and reads back as 0, the same as an absent value.
        /// </summary>
        [DataMember(Name = "Scale", EmitDefaultValue = false)]
        public int Scale { get; set; }

        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public GraphicsPositionDto Position { get; set; }
        /// <summary>
        /// The explicit INormalInfo views return the same objects as Position and Rotate; they
        /// carry no DataMember and are not written.
        /// </summary>
        IPosition INormalInfo.Position
        {
            get { return Position; }
        }

        [DataMember(Name = "Rotate", EmitDefaultValue = false)]
        public GraphicsRotateDto Rotate { get; set; }
        IRotate INormalInfo.Rotate
        {
            get { return Rotate; }
        }

        [DataMember(Name = "Fill", EmitDefaultValue = false)]
        public GraphicsFillDto Fill { get; set; }

        [DataMember(Name = "Shadow", EmitDefaultValue = false)]
        public GraphicsShadowDto Shadow { get; set; }
    }
}
