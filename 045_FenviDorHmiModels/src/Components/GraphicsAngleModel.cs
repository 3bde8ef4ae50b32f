/*
 * Copies a start angle and an end angle between a GraphicsAngleDto and this model. Load builds a
 * new model from a DTO, and Save writes the model's values back into a DTO that the caller
 * supplies. Both reject a null DTO before touching any state.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsAngleModel : ModelBaseModel
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        [NotNull]
        public static GraphicsAngleModel Load([NotNull] GraphicsAngleDto graphicsAngleDto)
        {
            if (graphicsAngleDto == null)
            {
                throw new ArgumentNullException("graphicsAngleDto");
            }

            // LoadCore runs only after the null check, so it reads the DTO without checking it
            // again.
            var model = new GraphicsAngleModel();
            model.LoadCore(graphicsAngleDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsAngleDto graphicsAngleDto)
        {
            StartAngle = graphicsAngleDto.StartAngle;
            EndAngle = graphicsAngleDto.EndAngle;
        }

        public void Save([NotNull] GraphicsAngleDto graphicsAngleDto)
        {
            if (graphicsAngleDto == null)
            {
                throw new ArgumentNullException("graphicsAngleDto");
            }

            graphicsAngleDto.StartAngle = StartAngle;
            graphicsAngleDto.EndAngle = EndAngle;
        }
    }
}
