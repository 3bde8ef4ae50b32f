/*
 * Holds where a static text label sits: a top/bottom choice, a left/right choice and the TopMargin
 * and LeftMargin values. Default centres the label both ways and leaves both margins at 0.
 */
using Torvoto.Annotations;
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticTextTagPositionInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticTextTagPositionInfoDto
    {
        [DataMember(Name = "TopBottomPosition", EmitDefaultValue = false)]
        public StaticTextLabelTopBottomPositionDto TopBottomPosition { get; set; }

        [DataMember(Name = "LeftMargin", EmitDefaultValue = false)]
        public double LeftMargin { get; set; }

        [DataMember(Name = "LeftRightPosition", EmitDefaultValue = false)]
        public StaticTextLabelLeftRightPositionDto LeftRightPosition { get; set; }

        [DataMember(Name = "TopMargin", EmitDefaultValue = false)]
        public double TopMargin { get; set; }

        [NotNull]
        public static StaticTextTagPositionInfoDto Default()
        {
            // Each call returns a new object, so callers may change it freely. Zero margins are
            // omitted when written, and Center is written only if it is not the enum's zero value.
            return new StaticTextTagPositionInfoDto
            {
                TopBottomPosition = StaticTextLabelTopBottomPositionDto.Center,
                LeftRightPosition = StaticTextLabelLeftRightPositionDto.Center,
            };
        }
    }
}
