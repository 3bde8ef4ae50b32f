/*
 * Converts how the IP address is obtained, Automatic or Static, between the device enum and the
 * Dto enum in the HMIWizard namespace. Each value maps to its namesake and back, and any other
 * value throws InvalidCastException in either direction.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class IPObtainWayExtension.
    /// </summary>
    public static class IPObtainWayExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="iPObtainWay">The i p obtain way.</param>
        /// <returns>FenviDor.HMIWizard.IPObtainWayDto.</returns>
        public static global::FenviDor.HMIWizard.IPObtainWayDto ToDto(this IPObtainWay iPObtainWay)
        {
            // Matched by member, not by numeric value, so the two enums may order Automatic and
            // Static differently.
            switch (iPObtainWay)
            {
                case IPObtainWay.Automatic:
                    return global::FenviDor.HMIWizard.IPObtainWayDto.Automatic;
                case IPObtainWay.Static:
                    return global::FenviDor.HMIWizard.IPObtainWayDto.Static;
            }

            throw new InvalidCastException("unknown type:"
                + iPObtainWay.GetType()?.ToString()
                + "."
                + iPObtainWay.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="iPObtainWayDto">The i p obtain way dto.</param>
        /// <returns>IPObtainWay.</returns>
        public static IPObtainWay FromDto(this global::FenviDor.HMIWizard.IPObtainWayDto iPObtainWayDto)
        {
            // Reverse mapping; a member added to either enum needs a case here and in ToDto, or
            // converting it throws.
            switch (iPObtainWayDto)
            {
                case global::FenviDor.HMIWizard.IPObtainWayDto.Automatic:
                    return IPObtainWay.Automatic;
                case global::FenviDor.HMIWizard.IPObtainWayDto.Static:
                    return IPObtainWay.Static;
            }

            // Message: full type name, a dot, then the value's text.
            throw new InvalidCastException("unknown type:"
                + iPObtainWayDto.GetType()?.ToString()
                + "."
                + iPObtainWayDto.ToString());
        }

        #endregion Public methods
    }
}
