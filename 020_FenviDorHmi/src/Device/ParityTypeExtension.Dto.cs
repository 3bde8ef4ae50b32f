/*
 * Converts the serial parity setting, None, Odd or Even, between the device enum and the Dto enum
 * in the HMIWizard namespace. Both methods pair each member with its namesake, so they are
 * inverses, and any other value throws InvalidCastException.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class ParityTypeExtension.
    /// </summary>
    public static class ParityTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="parityType">Type of the parity.</param>
        /// <returns>FenviDor.HMIWizard.ParityTypeDto.</returns>
        public static global::FenviDor.HMIWizard.ParityTypeDto ToDto(this ParityType parityType)
        {
            // Matched by member, not number, so the enums need not agree on the values behind
            // None, Odd and Even.
            switch (parityType)
            {
                // None is a valid parity member and converts like the others; it is not a sign of
                // missing input.
                case ParityType.None:
                    return global::FenviDor.HMIWizard.ParityTypeDto.None;
                case ParityType.Odd:
                    return global::FenviDor.HMIWizard.ParityTypeDto.Odd;
                case ParityType.Even:
                    return global::FenviDor.HMIWizard.ParityTypeDto.Even;
            }

            throw new InvalidCastException("unknown type:"
                + parityType.GetType()?.ToString()
                + "."
                + parityType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="parityTypeDto">The parity type dto.</param>
        /// <returns>ParityType.</returns>
        public static ParityType FromDto(this global::FenviDor.HMIWizard.ParityTypeDto parityTypeDto)
        {
            // Reverse of ToDto over the same three members.
            switch (parityTypeDto)
            {
                case global::FenviDor.HMIWizard.ParityTypeDto.None:
                    return ParityType.None;
                case global::FenviDor.HMIWizard.ParityTypeDto.Odd:
                    return ParityType.Odd;
                case global::FenviDor.HMIWizard.ParityTypeDto.Even:
                    return ParityType.Even;
            }

            // Message: full type name, a dot, then the value's text.
            throw new InvalidCastException("unknown type:"
                + parityTypeDto.GetType()?.ToString()
                + "."
                + parityTypeDto.ToString());
        }

        #endregion Public methods
    }
}
