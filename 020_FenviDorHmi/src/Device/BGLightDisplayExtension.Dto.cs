/*
 * Converts the background-light display setting between the device enum and the Dto enum in the
 * HMI namespace, in both directions. ToDto and FromDto are exact inverses over On, Off,
 * MinBrightness and Unchanged, so a value sent through one and back through the other comes out as
 * it started. Any other value throws InvalidCastException rather than being passed on.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class BGLightDisplayExtension.
    /// </summary>
    public static class BGLightDisplayExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="bGLightDisplay">The b g light display.</param>
        /// <returns>FenviDor.HMI.BGLightDisplayDto.</returns>
        public static global::FenviDor.HMI.BGLightDisplayDto ToDto(this BGLightDisplay bGLightDisplay)
        {
            // Matches by member rather than by number, so the two enums need not share numeric
            // values.
            switch (bGLightDisplay)
            {
                case BGLightDisplay.On:
                    return global::FenviDor.HMI.BGLightDisplayDto.On;
                case BGLightDisplay.Off:
                    return global::FenviDor.HMI.BGLightDisplayDto.Off;
                case BGLightDisplay.MinBrightness:
                    return global::FenviDor.HMI.BGLightDisplayDto.MinBrightness;
                case BGLightDisplay.Unchanged:
                    return global::FenviDor.HMI.BGLightDisplayDto.Unchanged;
            }

            // Reached only for a value outside the four members, such as an integer cast to the
            // enum; the message joins the enum's full type name, a dot and the value's text.
            throw new InvalidCastException("unknown type:"
                + bGLightDisplay.GetType()?.ToString()
                + "."
                + bGLightDisplay.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="bGLightDisplayDto">The b g light display dto.</param>
        /// <returns>BGLightDisplay.</returns>
        public static BGLightDisplay FromDto(this global::FenviDor.HMI.BGLightDisplayDto bGLightDisplayDto)
        {
            // Mirror of ToDto; a member added to either enum needs a case here and in ToDto.
            switch (bGLightDisplayDto)
            {
                case global::FenviDor.HMI.BGLightDisplayDto.On:
                    return BGLightDisplay.On;
                case global::FenviDor.HMI.BGLightDisplayDto.Off:
                    return BGLightDisplay.Off;
                case global::FenviDor.HMI.BGLightDisplayDto.MinBrightness:
                    return BGLightDisplay.MinBrightness;
                case global::FenviDor.HMI.BGLightDisplayDto.Unchanged:
                    return BGLightDisplay.Unchanged;
            }

            throw new InvalidCastException("unknown type:"
                + bGLightDisplayDto.GetType()?.ToString()
                + "."
                + bGLightDisplayDto.ToString());
        }

        #endregion Public methods
    }
}
