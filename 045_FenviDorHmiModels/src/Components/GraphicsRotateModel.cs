/*
 * Holds a rotation, made of a pivot position and an angle, and maps it to and from a
 * GraphicsRotateDto through Load and Save. The position enum is converted with FromDto and ToDto;
 * the angle is copied unchanged.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsRotateModel : ModelBaseModel, IGraphicRotateModel
    {
        public RotatePositionType RotatePosition { get; set; }
        public double Angle { get; set; }

        [NotNull]
        public static GraphicsRotateModel Load([NotNull] GraphicsRotateDto graphicsRotateDto)
        {
            if (graphicsRotateDto == null)
            {
                throw new ArgumentNullException("graphicsRotateDto");
            }

            var model = new GraphicsRotateModel();
            model.LoadCore(graphicsRotateDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsRotateDto graphicsRotateDto)
        {
            RotatePosition = graphicsRotateDto.RotatePosition.FromDto();
            // The angle is not normalized: 450 stays 450 rather than becoming 90, and negative
            // angles pass through as well.
            Angle = graphicsRotateDto.Angle;
        }

        public void Save([NotNull] GraphicsRotateDto graphicsRotateDto)
        {
            if (graphicsRotateDto == null)
            {
                throw new ArgumentNullException("graphicsRotateDto");
            }

            graphicsRotateDto.RotatePosition = RotatePosition.ToDto();
            graphicsRotateDto.Angle = Angle;
        }
    }
}
