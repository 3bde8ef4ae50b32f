/*
 * Describes a shape's fill: whether it is used and whether it may change, two colors, the fill
 * type, the gradient orientation and type, and a texture reference. Load and Save copy all eight
 * values between a GraphicsFillDto and the model and convert the three enums with FromDto and
 * ToDto. Default builds a starting fill without a DTO, and Equals compares two fills value by
 * value.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsFillModel : ModelBaseModel, IGraphicsFillModel, IEquatable<GraphicsFillModel>
    {
        /// <summary>
        /// 是否使用填充
        /// </summary>
        public bool UseFill { get; set; }
        /// <summary>
        /// 填充是否可以被改变
        /// </summary>
        public bool FillCanChanged { get; set; }
        public string ForegroundFillColor { get; set; }
        public string BackgroundFillColor { get; set; }
        public BackgroundFillType FillType { get; set; }
        public GradientOrientationType GradientOrientation { get; set; }
        public GradientType GradientType { get; set; }
        public string TextureUri { get; set; }

        [NotNull]
        public static GraphicsFillModel Load([NotNull] GraphicsFillDto graphicsFillDto)
        {
            if (graphicsFillDto == null)
            {
                throw new ArgumentNullException("graphicsFillDto");
            }

            var model = new GraphicsFillModel();
            model.LoadCore(graphicsFillDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsFillDto graphicsFillDto)
        {
            UseFill = graphicsFillDto.UseFill;
            FillCanChanged = graphicsFillDto.FillCanChanged;
            ForegroundFillColor = graphicsFillDto.ForegroundFillColor;
            BackgroundFillColor = graphicsFillDto.BackgroundFillColor;
            // Each enum read here has a matching ToDto in Save. A field left out of either method
            // would stop round-tripping without any error.
            FillType = graphicsFillDto.FillType.FromDto();
            GradientOrientation = graphicsFillDto.GradientOrientation.FromDto();
            GradientType = graphicsFillDto.GradientType.FromDto();
            TextureUri = graphicsFillDto.TextureUri;
        }

        public void Save([NotNull] GraphicsFillDto graphicsFillDto)
        {
            if (graphicsFillDto == null)
            {
                throw new ArgumentNullException("graphicsFillDto");
            }

            graphicsFillDto.UseFill = UseFill;
            graphicsFillDto.FillCanChanged = FillCanChanged;
            graphicsFillDto.ForegroundFillColor = ForegroundFillColor;
            graphicsFillDto.BackgroundFillColor = BackgroundFillColor;
            graphicsFillDto.FillType = FillType.ToDto();
            graphicsFillDto.GradientOrientation = GradientOrientation.ToDto();
            graphicsFillDto.GradientType = GradientType.ToDto();
            graphicsFillDto.TextureUri = TextureUri;
        }

        /// <summary>
        /// UseFill, FillCanChanged, FillType and GradientType are not set, so they keep their
        /// defaults: false for the two flags and the zero value of each enum.
        /// </summary>
        public static GraphicsFillModel Default()
        {
            // The texture is the first entry of a freshly created TextureCollection, so the
            // default texture is whatever that collection lists first.
            return new GraphicsFillModel
            {
                ForegroundFillColor = "White",
                BackgroundFillColor = "Black",
                GradientOrientation = GradientOrientationType.Horizontal,
                TextureUri = new TextureCollection()[0],
            };
        }

        /// <summary>
        /// Null is never equal. The same reference is equal without comparing any fields. Otherwise
        /// all eight properties must match.
        /// </summary>
        public bool Equals(GraphicsFillModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Strings compare with ==, which for string is ordinal and case-sensitive. So "White"
            // and "white" count as different colors, and two null colors count as equal.
            return
                UseFill == other.UseFill &&
                FillCanChanged == other.FillCanChanged &&
                ForegroundFillColor == other.ForegroundFillColor &&
                BackgroundFillColor == other.BackgroundFillColor &&
                FillType == other.FillType &&
                GradientOrientation == other.GradientOrientation &&
                GradientType == other.GradientType &&
                TextureUri == other.TextureUri;
        }
    }
}
