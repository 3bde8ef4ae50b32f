/*
 * Converts PLC control command kinds between the device enum and the Dto enum in the HMI
 * namespace, in both directions. ToDto and FromDto list the same ten members, from
 * SwitchBasicWindow to JumpToPreviousPage, each paired with its namesake, so the two are exact
 * inverses over that set. A value with no case, such as an integer cast to the enum, throws
 * InvalidCastException instead of mapping to some default command.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class PLCControlTypeExtension.
    /// </summary>
    public static class PLCControlTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="pLCControlType">Type of the p l c control.</param>
        /// <returns>FenviDor.HMI.PLCControlTypeDto.</returns>
        public static global::FenviDor.HMI.PLCControlTypeDto ToDto(this PLCControlType pLCControlType)
        {
            // Matched member by member, so the two enums may number their ten commands differently
            // without changing the result.
            switch (pLCControlType)
            {
                case PLCControlType.SwitchBasicWindow:
                    return global::FenviDor.HMI.PLCControlTypeDto.SwitchBasicWindow;
                case PLCControlType.ReportCurWindowID:
                    return global::FenviDor.HMI.PLCControlTypeDto.ReportCurWindowID;
                case PLCControlType.BGLightControl:
                    return global::FenviDor.HMI.PLCControlTypeDto.BGLightControl;
                case PLCControlType.ProcessMacro:
                    return global::FenviDor.HMI.PLCControlTypeDto.ProcessMacro;
                case PLCControlType.SoundControl:
                    return global::FenviDor.HMI.PLCControlTypeDto.SoundControl;
                // PrintScreen and CaptureScreen are separate members on both sides and each
                // converts only to its namesake.
                case PLCControlType.PrintScreen:
                    return global::FenviDor.HMI.PLCControlTypeDto.PrintScreen;
                case PLCControlType.ForceBuzzer:
                    return global::FenviDor.HMI.PLCControlTypeDto.ForceBuzzer;
                case PLCControlType.CaptureScreen:
                    return global::FenviDor.HMI.PLCControlTypeDto.CaptureScreen;
                // Only the enum member is mapped here; no data belonging to DateTimeCorrection or
                // any other command passes through this conversion.
                case PLCControlType.DateTimeCorrection:
                    return global::FenviDor.HMI.PLCControlTypeDto.DateTimeCorrection;
                case PLCControlType.JumpToPreviousPage:
                    return global::FenviDor.HMI.PLCControlTypeDto.JumpToPreviousPage;
            }

            // Reached only when no case matches; the message is the full type name, a dot and the
            // value's text.
            throw new InvalidCastException("unknown type:"
                + pLCControlType.GetType()?.ToString()
                + "."
                + pLCControlType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="pLCControlTypeDto">The p l c control type dto.</param>
        /// <returns>PLCControlType.</returns>
        public static PLCControlType FromDto(this global::FenviDor.HMI.PLCControlTypeDto pLCControlTypeDto)
        {
            // Reverse of ToDto; a command added to either enum must get a case in both methods, or
            // converting it throws.
            switch (pLCControlTypeDto)
            {
                case global::FenviDor.HMI.PLCControlTypeDto.SwitchBasicWindow:
                    return PLCControlType.SwitchBasicWindow;
                case global::FenviDor.HMI.PLCControlTypeDto.ReportCurWindowID:
                    return PLCControlType.ReportCurWindowID;
                case global::FenviDor.HMI.PLCControlTypeDto.BGLightControl:
                    return PLCControlType.BGLightControl;
                case global::FenviDor.HMI.PLCControlTypeDto.ProcessMacro:
                    return PLCControlType.ProcessMacro;
                case global::FenviDor.HMI.PLCControlTypeDto.SoundControl:
                    return PLCControlType.SoundControl;
                // Every case returns at once, so case order has no effect on the result.
                case global::FenviDor.HMI.PLCControlTypeDto.PrintScreen:
                    return PLCControlType.PrintScreen;
                case global::FenviDor.HMI.PLCControlTypeDto.ForceBuzzer:
                    return PLCControlType.ForceBuzzer;
                case global::FenviDor.HMI.PLCControlTypeDto.CaptureScreen:
                    return PLCControlType.CaptureScreen;
                case global::FenviDor.HMI.PLCControlTypeDto.DateTimeCorrection:
                    return PLCControlType.DateTimeCorrection;
                case global::FenviDor.HMI.PLCControlTypeDto.JumpToPreviousPage:
                    return PLCControlType.JumpToPreviousPage;
            }

            // A Dto value with no matching device member fails here instead of becoming a
            // different command.
            throw new InvalidCastException("unknown type:"
                + pLCControlTypeDto.GetType()?.ToString()
                + "."
                + pLCControlTypeDto.ToString());
        }

        #endregion Public methods
    }
}
