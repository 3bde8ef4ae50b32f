/*
 * Converts the brand setting between the device enum and the Dto enum in the HMIWizard namespace,
 * in both directions. The first member maps to its namesake, while the second device member maps
 * to a Dto member with a different name, and FromDto maps that one back, so each pair still
 * round-trips.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class BrandTypeExtension.
    /// </summary>
    public static class BrandTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="brandType">The brand type.</param>
        /// <returns>FenviDor.HMIWizard.BrandTypeDto.</returns>
        public static global::FenviDor.HMIWizard.BrandTypeDto ToDto(this BrandType brandType)
        {
            switch (brandType)
            {
                case BrandType.TORVOTO:
                    return global::FenviDor.HMIWizard.BrandTypeDto.TORVOTO;
                case BrandType.DALVATO:
                    // The names differ across the two enums here; the pairing is explicit, so
                    // renaming either side means changing this case and the matching one in
                    // FromDto.
                    return global::FenviDor.HMIWizard.BrandTypeDto.FLEXEMATIC;
            }

            // Any other value, such as an integer cast to the enum, throws with the full type name
            // and the value's text.
            throw new InvalidCastException("unknown type:"
                + brandType.GetType()?.ToString()
                + "."
                + brandType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="brandTypeDto">The brand type dto.</param>
        /// <returns>BrandType.</returns>
        public static BrandType FromDto(this global::FenviDor.HMIWizard.BrandTypeDto brandTypeDto)
        {
            switch (brandTypeDto)
            {
                case global::FenviDor.HMIWizard.BrandTypeDto.TORVOTO:
                    return BrandType.TORVOTO;
                case global::FenviDor.HMIWizard.BrandTypeDto.FLEXEMATIC:
                    return BrandType.DALVATO;
            }

            throw new InvalidCastException("unknown type:"
                + brandTypeDto.GetType()?.ToString()
                + "."
                + brandTypeDto.ToString());
        }

        #endregion Public methods
    }
}
