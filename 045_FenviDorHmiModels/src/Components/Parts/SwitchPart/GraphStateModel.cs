/*
 * Holds the settings of one indexed graph state and copies them to and from a GraphStateInfoDto.
 * The settings are a border color, a fill, flags for whether border and fill may change, and
 * shadow settings. Load builds a new model through LoadCore. Save writes the same fields into a
 * DTO the caller supplies. Equals compares every field by value, with the fill compared through
 * GraphicsFillModel.Equals.
 */
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class GraphStateModel : ModelBaseModel, IGraphStateModel, IEquatable<GraphStateModel>
    {
        public int Index { get; set; }

        public string BorderColor { get; set; }

        public GraphicsFillModel Fill { get; set; }
        /// <summary>
        /// Explicit interface member that returns the same Fill object, typed as the interface, so
        /// interface callers see the model's own fill and not a copy.
        /// </summary>
        FenviDor.Hmi.Components.IGraphicsFillModel IGraphStateModel.Fill
        {
            get
            {
                return Fill;
            }
        }

        public bool CanChangeBorder { get; set; }

        public bool CanChangeFill { get; set; }

        public bool UseShadowEffects { get; set; }

        public string ShadowColor { get; set; }

        //添加阴影实标功能
        public string ShadowOffsetX { get; set; }

        public string ShadowOffsetY { get; set; }

        [NotNull]
        public static GraphStateModel Load(FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto graphStateInfoDto)
        {
            if (graphStateInfoDto == null)
                throw new ArgumentNullException("graphStateInfoDto");

            var result = new GraphStateModel();
            result.LoadCore(graphStateInfoDto);
            return result;
        }

        private void LoadCore(FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto graphStateInfoDto)
        {
            Index = graphStateInfoDto.Index;
            BorderColor = graphStateInfoDto.BorderColor;

            // A DTO without a fill leaves Fill null instead of creating an empty fill.
            if(graphStateInfoDto.Fill != null)
                Fill = GraphicsFillModel.Load(graphStateInfoDto.Fill);

            CanChangeBorder = graphStateInfoDto.CanChangeBorder;
            CanChangeFill = graphStateInfoDto.CanChangeFill;

            UseShadowEffects = graphStateInfoDto.UseShadowEffects;
            ShadowColor = graphStateInfoDto.ShadowColor;

            ShadowOffsetX = graphStateInfoDto.ShadowOffsetX;
            ShadowOffsetY = graphStateInfoDto.ShadowOffsetY;
        }

        public void Save(FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto graphStateInfoDto)
        {
            if (graphStateInfoDto == null)
                throw new ArgumentNullException("graphStateInfoDto");

            graphStateInfoDto.Index = Index;
            graphStateInfoDto.BorderColor = BorderColor;

            // When Fill is null, the DTO's existing fill is kept as it is, not cleared, so saving
            // over a DTO that already has a fill leaves that old fill in place.
            if(Fill != null)
            {
                // An existing DTO fill is reused and overwritten in place by Fill.Save; a new
                // GraphicsFillDto is created only when the DTO has none.
                if (graphStateInfoDto.Fill == null)
                    graphStateInfoDto.Fill = new FenviDor.Components.Graphicses.GraphicsFillDto();

                Fill.Save(graphStateInfoDto.Fill);
            }

            graphStateInfoDto.CanChangeBorder = CanChangeBorder;
            graphStateInfoDto.CanChangeFill = CanChangeFill;

            graphStateInfoDto.UseShadowEffects = UseShadowEffects;
            graphStateInfoDto.ShadowColor = ShadowColor;

            graphStateInfoDto.ShadowOffsetX = ShadowOffsetX;
            graphStateInfoDto.ShadowOffsetY = ShadowOffsetY;
        }

        public bool Equals(GraphStateModel other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Strings compare by value with ==, and two null fills count as equal, so two
            // separately loaded models with the same values are equal.
            return Index == other.Index
                && BorderColor == other.BorderColor
                && (Fill == null ? other.Fill == null : Fill.Equals(other.Fill))
                && CanChangeBorder == other.CanChangeBorder
                && CanChangeFill == other.CanChangeFill
                && UseShadowEffects == other.UseShadowEffects
                && ShadowColor == other.ShadowColor
                && ShadowOffsetX == other.ShadowOffsetX
                && ShadowOffsetY == other.ShadowOffsetY;
        }
    }
}
