/*
 * Holds drop-shadow settings, an on/off flag, a color string and X and Y offsets, and copies them
 * one to one between a GraphicsShadowDto and the model. Load creates and fills a new model. Save
 * overwrites the four fields of an existing DTO. No value is converted or checked, so whatever the
 * DTO holds, including a null color, comes back unchanged on Save.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsShadowModel : ModelBaseModel, IGraphicShadowModel
    {
        public bool UseShadow { get; set; }
        public string ShadowColor { get; set; }
        public double ShadowX { get; set; }
        public double ShadowY { get; set; }

        [NotNull]
        public static GraphicsShadowModel Load([NotNull] GraphicsShadowDto graphicsShadowDto)
        {
            if (graphicsShadowDto == null)
            {
                throw new ArgumentNullException("graphicsShadowDto");
            }

            var model = new GraphicsShadowModel();
            model.LoadCore(graphicsShadowDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsShadowDto graphicsShadowDto)
        {
            UseShadow = graphicsShadowDto.UseShadow;
            // The color is copied even when UseShadow is false, so turning the shadow off does not
            // lose its color.
            ShadowColor = graphicsShadowDto.ShadowColor;
            ShadowX = graphicsShadowDto.ShadowX;
            ShadowY = graphicsShadowDto.ShadowY;
        }

        public void Save([NotNull] GraphicsShadowDto graphicsShadowDto)
        {
            if (graphicsShadowDto == null)
            {
                throw new ArgumentNullException("graphicsShadowDto");
            }

            graphicsShadowDto.UseShadow = UseShadow;
            graphicsShadowDto.ShadowColor = ShadowColor;
            graphicsShadowDto.ShadowX = ShadowX;
            graphicsShadowDto.ShadowY = ShadowY;
        }
    }
}
