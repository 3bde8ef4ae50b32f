namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Converts the keyboard's port type to and from its DTO (KeyboardModel saves and loads it), member by name.
    /// </summary>
    public static class KeyboardPortTypeExtension
    {
        #region Public methods

        public static global::FenviDor.HMIWizard.KeyboardPortTypeDto ToDto(this KeyboardPortType keyboardPortType)
        {
            switch (keyboardPortType)
            {
                case KeyboardPortType.USB:
                    return global::FenviDor.HMIWizard.KeyboardPortTypeDto.USB;
                case KeyboardPortType.Serial:
                    return global::FenviDor.HMIWizard.KeyboardPortTypeDto.Serial;
            }

            throw new InvalidCastException("unknown type:"
                + keyboardPortType.GetType()?.ToString()
                + "."
                + keyboardPortType.ToString());
        }

        public static KeyboardPortType FromDto(this global::FenviDor.HMIWizard.KeyboardPortTypeDto keyboardPortTypeDto)
        {
            switch (keyboardPortTypeDto)
            {
                case global::FenviDor.HMIWizard.KeyboardPortTypeDto.USB:
                    return KeyboardPortType.USB;
                case global::FenviDor.HMIWizard.KeyboardPortTypeDto.Serial:
                    return KeyboardPortType.Serial;
            }

            throw new InvalidCastException("unknown type:"
                + keyboardPortTypeDto.GetType()?.ToString()
                + "."
                + keyboardPortTypeDto.ToString());
        }

        #endregion Public methods
    }
}
