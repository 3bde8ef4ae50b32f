/*
 * Converts whether an IP value is Fixed or Variable between the device enum and the Dto enum in
 * the HMIWizard namespace. ToDto and FromDto are inverses over those two members and throw
 * InvalidCastException for anything else.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class IPValueTypeExtension.
    /// </summary>
    public static class IPValueTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="iPValueType">The i p value type.</param>
        /// <returns>FenviDor.HMIWizard.IPValueTypeDto.</returns>
        public static global::FenviDor.HMIWizard.IPValueTypeDto ToDto(this IPValueType iPValueType)
        {
            // Two cases only; there is no default member to fall back on, so an out-of-range cast
            // value ends at the throw.
            switch (iPValueType)
            {
                case IPValueType.Fixed:
                    return global::FenviDor.HMIWizard.IPValueTypeDto.Fixed;
                case IPValueType.Variable:
                    return global::FenviDor.HMIWizard.IPValueTypeDto.Variable;
            }

            throw new InvalidCastException("unknown type:"
                + iPValueType.GetType()?.ToString()
                + "."
                + iPValueType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="iPValueTypeDto">The i p value type dto.</param>
        /// <returns>IPValueType.</returns>
        public static IPValueType FromDto(this global::FenviDor.HMIWizard.IPValueTypeDto iPValueTypeDto)
        {
            // Mirrors ToDto by member, so Fixed returns Fixed and Variable returns Variable
            // whatever numbers back them.
            switch (iPValueTypeDto)
            {
                case global::FenviDor.HMIWizard.IPValueTypeDto.Fixed:
                    return IPValueType.Fixed;
                case global::FenviDor.HMIWizard.IPValueTypeDto.Variable:
                    return IPValueType.Variable;
            }

            // The message includes the type name and the value's text so the failing input can be
            // identified.
            throw new InvalidCastException("unknown type:"
                + iPValueTypeDto.GetType()?.ToString()
                + "."
                + iPValueTypeDto.ToString());
        }

        #endregion Public methods
    }
}
