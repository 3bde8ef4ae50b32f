/*
 * Adds no fields to GraphicsDashStyleBaseModel. It gives GraphicsDashStyleDto its own Load, which
 * returns the subclass type, and its own Save overload. Both hand the DTO to the base class, which
 * copies the five line settings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsDashStyleModel : GraphicsDashStyleBaseModel
    {
        [NotNull]
        public static GraphicsDashStyleModel Load([NotNull] GraphicsDashStyleDto graphicsDashStyleDto)
        {
            if (graphicsDashStyleDto == null)
            {
                throw new ArgumentNullException("graphicsDashStyleDto");
            }

            var model = new GraphicsDashStyleModel();
            model.LoadCore(graphicsDashStyleDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsDashStyleDto graphicsDashStyleDto)
        {
            // This compiles because GraphicsDashStyleDto is accepted as the base DTO type. The
            // base method does all the copying.
            base.LoadCore(graphicsDashStyleDto);
        }

        public void Save([NotNull] GraphicsDashStyleDto graphicsDashStyleDto)
        {
            if (graphicsDashStyleDto == null)
            {
                throw new ArgumentNullException("graphicsDashStyleDto");
            }

            base.Save(graphicsDashStyleDto);
        }
    }
}
