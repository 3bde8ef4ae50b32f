/*
 * Converts the keyboard type setting between the device enum and the Dto enum in the HMIWizard
 * namespace, in both directions. The same five members, EXT, AscII, KeyBoard, USB and None, are
 * listed in both methods, so a round trip returns the starting value. Any other value, such as an
 * integer cast to the enum, throws InvalidCastException.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class KeyboardTypeExtension.
    /// </summary>
    public static class KeyboardTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="keyboardType">The keyboard type.</param>
        /// <returns>FenviDor.HMIWizard.KeyboardTypeDto.</returns>
        public static global::FenviDor.HMIWizard.KeyboardTypeDto ToDto(this KeyboardType keyboardType)
        {
            // Each keyboard type converts to the member of the same name.
            switch (keyboardType)
            {
                case KeyboardType.EXT:
                    return global::FenviDor.HMIWizard.KeyboardTypeDto.EXT;
                case KeyboardType.AscII:
                    return global::FenviDor.HMIWizard.KeyboardTypeDto.AscII;
                case KeyboardType.KeyBoard:
                    return global::FenviDor.HMIWizard.KeyboardTypeDto.KeyBoard;
                // None is converted like any other member, not treated as absent input, so it
                // round-trips to None.
                case KeyboardType.None:
                    return global::FenviDor.HMIWizard.KeyboardTypeDto.None;
                case KeyboardType.USB:
                    return global::FenviDor.HMIWizard.KeyboardTypeDto.USB;
            }

            // Reached only when no case matched; the message is the full type name, a dot and the
            // value's text.
            throw new InvalidCastException("unknown type:"
                + keyboardType.GetType()?.ToString()
                + "."
                + keyboardType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="keyboardTypeDto">The keyboard type dto.</param>
        /// <returns>KeyboardType.</returns>
        public static KeyboardType FromDto(this global::FenviDor.HMIWizard.KeyboardTypeDto keyboardTypeDto)
        {
            // Reverse of ToDto; spellings such as AscII and KeyBoard must match each enum exactly,
            // as the mapping is by member, not by number.
            switch (keyboardTypeDto)
            {
                case global::FenviDor.HMIWizard.KeyboardTypeDto.EXT:
                    return KeyboardType.EXT;
                case global::FenviDor.HMIWizard.KeyboardTypeDto.AscII:
                    return KeyboardType.AscII;
                case global::FenviDor.HMIWizard.KeyboardTypeDto.KeyBoard:
                    return KeyboardType.KeyBoard;
                case global::FenviDor.HMIWizard.KeyboardTypeDto.None:
                    return KeyboardType.None;
                case global::FenviDor.HMIWizard.KeyboardTypeDto.USB:
                    return KeyboardType.USB;
            }

            // A Dto value with no device counterpart fails here rather than producing a default
            // keyboard type.
            throw new InvalidCastException("unknown type:"
                + keyboardTypeDto.GetType()?.ToString()
                + "."
                + keyboardTypeDto.ToString());
        }

        #endregion Public methods
    }
}
