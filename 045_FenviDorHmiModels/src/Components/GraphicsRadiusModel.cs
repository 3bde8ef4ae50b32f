/*
 * Holds corner-radius settings, an on/off flag, a radius type and a size, and maps them to and
 * from a GraphicsRadiusDto. Load builds a new model from a DTO after a null check. Save writes the
 * three values into a DTO that the caller passes in. Only RadiusType is converted, with FromDto
 * and ToDto; the flag and the double are copied as they are.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsRadiusModel : ModelBaseModel, IGraphicRadiusModel
    {
        public bool UseRadius { get; set; }
        public RadiusType RadiusType { get; set; }
        public double Radius { get; set; }

        [NotNull]
        public static GraphicsRadiusModel Load([NotNull] GraphicsRadiusDto graphicsRadiusDto)
        {
            if (graphicsRadiusDto == null)
            {
                throw new ArgumentNullException("graphicsRadiusDto");
            }

            var model = new GraphicsRadiusModel();
            model.LoadCore(graphicsRadiusDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsRadiusDto graphicsRadiusDto)
        {
            UseRadius = graphicsRadiusDto.UseRadius;
            RadiusType = graphicsRadiusDto.RadiusType.FromDto();
            // There is no range check: a zero or negative radius is stored exactly as the DTO
            // holds it.
            Radius = graphicsRadiusDto.Radius;
        }

        public void Save([NotNull] GraphicsRadiusDto graphicsRadiusDto)
        {
            if (graphicsRadiusDto == null)
            {
                throw new ArgumentNullException("graphicsRadiusDto");
            }

            graphicsRadiusDto.UseRadius = UseRadius;
            graphicsRadiusDto.RadiusType = RadiusType.ToDto();
            graphicsRadiusDto.Radius = Radius;
        }
    }
}
