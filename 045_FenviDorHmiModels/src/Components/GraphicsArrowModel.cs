/*
 * Maps arrow settings, an on/off flag and a style, between a GraphicsArrowDto and the model. Load
 * creates a filled model from a DTO. Save overwrites both fields of a DTO that the caller
 * provides.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsArrowModel : ModelBaseModel
    {
        public bool UseArrow { get; set; }
        public ArrowStyleType ArrowStyle { get; set; }

        [NotNull]
        public static GraphicsArrowModel Load([NotNull] GraphicsArrowDto graphicsArrowDto)
        {
            if (graphicsArrowDto == null)
            {
                throw new ArgumentNullException("graphicsArrowDto");
            }

            var model = new GraphicsArrowModel();
            model.LoadCore(graphicsArrowDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsArrowDto graphicsArrowDto)
        {
            UseArrow = graphicsArrowDto.UseArrow;
            // The style crosses over through FromDto here and ToDto in Save, so the model works
            // only with ArrowStyleType.
            ArrowStyle = graphicsArrowDto.ArrowStyle.FromDto();
        }

        public void Save([NotNull] GraphicsArrowDto graphicsArrowDto)
        {
            if (graphicsArrowDto == null)
            {
                throw new ArgumentNullException("graphicsArrowDto");
            }

            graphicsArrowDto.UseArrow = UseArrow;
            graphicsArrowDto.ArrowStyle = ArrowStyle.ToDto();
        }
    }
}
