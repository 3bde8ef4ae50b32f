/*
 * Does for ScaleGraphicsDashStyleDto what GraphicsDashStyleModel does for its own DTO: it adds no
 * fields and lets GraphicsDashStyleBaseModel copy the five line settings. Its static Load returns
 * the scale subclass. Its Save overload checks for null under its own parameter name before
 * passing the DTO to the base Save.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class ScaleGraphicsDashStyleModel : GraphicsDashStyleBaseModel
    {
        [NotNull]
        public static ScaleGraphicsDashStyleModel Load([NotNull] ScaleGraphicsDashStyleDto scaleGraphicsDashStyleDto)
        {
            if (scaleGraphicsDashStyleDto == null)
            {
                throw new ArgumentNullException("scaleGraphicsDashStyleDto");
            }

            var model = new ScaleGraphicsDashStyleModel();
            model.LoadCore(scaleGraphicsDashStyleDto);
            return model;
        }

        private void LoadCore([NotNull] ScaleGraphicsDashStyleDto scaleGraphicsDashStyleDto)
        {
            // Relies on ScaleGraphicsDashStyleDto being accepted as the base DTO type. No
            // scale-specific value is read here.
            base.LoadCore(scaleGraphicsDashStyleDto);
        }

        public void Save([NotNull] ScaleGraphicsDashStyleDto scaleGraphicsDashStyleDto)
        {
            if (scaleGraphicsDashStyleDto == null)
            {
                throw new ArgumentNullException("scaleGraphicsDashStyleDto");
            }

            base.Save(scaleGraphicsDashStyleDto);
        }
    }
}
