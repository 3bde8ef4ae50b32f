/*
 * Converts the address-source choice between the device enum and the Dto enum in the HMIWizard
 * namespace, in both directions. Only IP and FlexLink are mapped, each to its namesake, so a value
 * sent through ToDto and back through FromDto is unchanged; any other value throws
 * InvalidCastException.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class HMIAddressSourcesExtension.
    /// </summary>
    public static class HMIAddressSourcesExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="hMIAddressSources">The h m i address sources.</param>
        /// <returns>FenviDor.HMIWizard.HMIAddressSourcesDto.</returns>
        public static global::FenviDor.HMIWizard.HMIAddressSourcesDto ToDto(this HMIAddressSources hMIAddressSources)
        {
            // With just two members there is no fallback: a cast number other than these two goes
            // straight to the throw.
            switch (hMIAddressSources)
            {
                case HMIAddressSources.IP:
                    return global::FenviDor.HMIWizard.HMIAddressSourcesDto.IP;
                case HMIAddressSources.FlexLink:
                    return global::FenviDor.HMIWizard.HMIAddressSourcesDto.FlexLink;
            }

            throw new InvalidCastException("unknown type:"
                + hMIAddressSources.GetType()?.ToString()
                + "."
                + hMIAddressSources.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="hMIAddressSourcesDto">The h m i address sources dto.</param>
        /// <returns>HMIAddressSources.</returns>
        public static HMIAddressSources FromDto(this global::FenviDor.HMIWizard.HMIAddressSourcesDto hMIAddressSourcesDto)
        {
            // Mirror of ToDto, matched by member so the numeric values of the two enums need not
            // agree.
            switch (hMIAddressSourcesDto)
            {
                case global::FenviDor.HMIWizard.HMIAddressSourcesDto.IP:
                    return HMIAddressSources.IP;
                case global::FenviDor.HMIWizard.HMIAddressSourcesDto.FlexLink:
                    return HMIAddressSources.FlexLink;
            }

            // The message ends with the value's text after the full type name.
            throw new InvalidCastException("unknown type:"
                + hMIAddressSourcesDto.GetType()?.ToString()
                + "."
                + hMIAddressSourcesDto.ToString());
        }

        #endregion Public methods
    }
}
