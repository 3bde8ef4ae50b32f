using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    /// <summary>
    /// Extended graphics dash style model
    /// </summary>
    [Serializable]
    public class ExtendedGraphicsDashStyleModel : GraphicsDashStyleBaseModel
    {
        /// <summary>
        /// Load extended graphics dash style.
        /// </summary>
        /// <param name="extendedGraphicsDashStyleDto">The DTO.</param>
        /// <returns>The extended graphics dash style model.</returns>
        [NotNull]
        public static ExtendedGraphicsDashStyleModel Load(ExtendedGraphicsDashStyleDto extendedGraphicsDashStyleDto)
        {
            // This fails fast on a null DTO, so a model is never returned half-filled.
            if (extendedGraphicsDashStyleDto == null)
            {
                throw new ArgumentNullException("extendedGraphicsDashStyleDto");
            }
            var model = new ExtendedGraphicsDashStyleModel();
            model.LoadCore(extendedGraphicsDashStyleDto);
            return model;
        }

        private void LoadCore(ExtendedGraphicsDashStyleDto extendedGraphicsDashStyleDto)
        {
            // All loading is done by the base model; this type adds no fields of its own.
            base.LoadCore(extendedGraphicsDashStyleDto);
        }

        /// <summary>
        /// Save the extended graphics dash style.
        /// </summary>
        /// <param name="extendedGraphicsDashStyleDto">The DTO.</param>
        public void Save(ExtendedGraphicsDashStyleDto extendedGraphicsDashStyleDto)
        {
            // A null DTO is rejected here before the base type writes into it.
            if (extendedGraphicsDashStyleDto == null)
            {
                throw new ArgumentNullException("extendedGraphicsDashStyleDto");
            }
            base.Save(extendedGraphicsDashStyleDto);
        }
    }
}
