/*
 * Converts the display orientation setting between the device enum and the Dto enum in the
 * HMIWizard namespace, in both directions. Normal, Clockwise, Counterclockwise and Reverse each
 * map to their namesake, so the two methods are inverses, and any other value throws
 * InvalidCastException.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class DisplayTypeExtension.
    /// </summary>
    public static class DisplayTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="displayType">The display type.</param>
        /// <returns>FenviDor.HMIWizard.DisplayTypeDto.</returns>
        public static global::FenviDor.HMIWizard.DisplayTypeDto ToDto(this DisplayType displayType)
        {
            switch (displayType)
            {
                case DisplayType.Normal:
                    return global::FenviDor.HMIWizard.DisplayTypeDto.Normal;
                // Clockwise and Counterclockwise must not be crossed; a swapped pair would convert
                // without error but return the opposite member.
                case DisplayType.Clockwise:
                    return global::FenviDor.HMIWizard.DisplayTypeDto.Clockwise;
                case DisplayType.Counterclockwise:
                    return global::FenviDor.HMIWizard.DisplayTypeDto.Counterclockwise;
                // Reverse is its own member here, not built from the two rotations.
                case DisplayType.Reverse:
                    return global::FenviDor.HMIWizard.DisplayTypeDto.Reverse;
            }

            // Reached for a number with no member here; the message carries the full type name and
            // the value's text.
            throw new InvalidCastException("unknown type:"
                + displayType.GetType()?.ToString()
                + "."
                + displayType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="displayTypeDto">The display type dto.</param>
        /// <returns>DisplayType.</returns>
        public static DisplayType FromDto(this global::FenviDor.HMIWizard.DisplayTypeDto displayTypeDto)
        {
            // Same four cases in reverse; changing a pairing in one method without the other
            // breaks the round trip.
            switch (displayTypeDto)
            {
                case global::FenviDor.HMIWizard.DisplayTypeDto.Normal:
                    return DisplayType.Normal;
                case global::FenviDor.HMIWizard.DisplayTypeDto.Clockwise:
                    return DisplayType.Clockwise;
                case global::FenviDor.HMIWizard.DisplayTypeDto.Counterclockwise:
                    return DisplayType.Counterclockwise;
                case global::FenviDor.HMIWizard.DisplayTypeDto.Reverse:
                    return DisplayType.Reverse;
            }

            throw new InvalidCastException("unknown type:"
                + displayTypeDto.GetType()?.ToString()
                + "."
                + displayTypeDto.ToString());
        }

        #endregion Public methods
    }
}
