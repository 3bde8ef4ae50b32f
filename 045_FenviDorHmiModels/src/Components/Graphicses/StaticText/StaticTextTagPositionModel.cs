/*
 * Stores where a static text's label sits: a horizontal position, a vertical position and one
 * offset for each axis. It copies these to and from StaticTextTagPositionInfoDto. Load creates a
 * model from a DTO, Save writes into a DTO the caller supplies, and both convert the enums through
 * FromDto and ToDto. The position extension methods turn these four values into a WPF Thickness.
 */
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using System;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    [Serializable]
    public class StaticTextTagPositionModel : ModelBaseModel, IStaticTextTagPositionModel
    {
        public StaticTextLabelTopBottomPosition TopBottomPosition { get; set; }
        /// <summary>
        /// Offset from the edge that LeftRightPosition names, which may be the right edge.
        /// </summary>
        public double LeftMargin { get; set; }
        public StaticTextLabelLeftRightPosition LeftRightPosition { get; set; }
        /// <summary>
        /// Offset from the edge that TopBottomPosition names, which may be the bottom edge.
        /// </summary>
        public double TopMargin { get; set; }

        [NotNull]
        public static StaticTextTagPositionModel Load(StaticTextTagPositionInfoDto staticTextTagPositionInfoDto)
        {
            if (staticTextTagPositionInfoDto == null)
                throw new ArgumentNullException("staticTextTagPositionInfoDto");

            var result = new StaticTextTagPositionModel();
            result.LoadCore(staticTextTagPositionInfoDto);
            return result;
        }

        private void LoadCore(StaticTextTagPositionInfoDto staticTextTagPositionInfoDto)
        {
            TopBottomPosition = staticTextTagPositionInfoDto.TopBottomPosition.FromDto();
            LeftMargin = staticTextTagPositionInfoDto.LeftMargin;
            LeftRightPosition = staticTextTagPositionInfoDto.LeftRightPosition.FromDto();
            TopMargin = staticTextTagPositionInfoDto.TopMargin;
        }

        public void Save(StaticTextTagPositionInfoDto staticTextTagPositionInfoDto)
        {
            if (staticTextTagPositionInfoDto == null)
                throw new ArgumentNullException("staticTextTagPositionInfoDto");

            staticTextTagPositionInfoDto.TopBottomPosition = TopBottomPosition.ToDto();
            staticTextTagPositionInfoDto.LeftMargin = LeftMargin;
            staticTextTagPositionInfoDto.LeftRightPosition = LeftRightPosition.ToDto();
            staticTextTagPositionInfoDto.TopMargin = TopMargin;
        }
    }
}
