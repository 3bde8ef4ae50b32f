/*
 * Converts the cloud-service online setting between the device enum and the Dto enum in the
 * HMIWizard namespace, in both directions. ToDto and FromDto each list the same eight members, so
 * they stay exact inverses only while both switches are kept in step with both enums. Callers get
 * InvalidCastException, not a default, for anything else, so a stored value that one side no
 * longer defines fails at conversion.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class CloudServiceOnlineTypeExtension.
    /// </summary>
    public static class CloudServiceOnlineTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="cloudServiceOnlineType">The cloud service online type.</param>
        /// <returns>FenviDor.HMIWizard.CloudServiceOnlineTypeDto.</returns>
        public static global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto ToDto(this CloudServiceOnlineType cloudServiceOnlineType)
        {
            // Mapping is by member, so the numeric values behind FourG, WIFI, Ethernet and the
            // rest may differ between the two enums without changing the result.
            switch (cloudServiceOnlineType)
            {
                case CloudServiceOnlineType.FourG:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.FourG;
                case CloudServiceOnlineType.WIFI:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.WIFI;
                case CloudServiceOnlineType.Ethernet:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.Ethernet;
                case CloudServiceOnlineType.Disable:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.Disable;
                // NoOnline and Disable are separate members on both sides and are not merged; each
                // converts only to its namesake.
                case CloudServiceOnlineType.NoOnline:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.NoOnline;
                case CloudServiceOnlineType.BasicOnline:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.BasicOnline;
                case CloudServiceOnlineType.AdvancedOnline:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.AdvancedOnline;
                // FBoxCooperate is the last listed case; the switch has no default, so control
                // falls out to the throw below for any other value.
                case CloudServiceOnlineType.FBoxCooperate:
                    return global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.FBoxCooperate;
            }

            // Any value outside the listed members throws; a new link type needs a case in
            // this method and in FromDto.
            throw new InvalidCastException("unknown type:"
                + cloudServiceOnlineType.GetType()?.ToString()
                + "."
                + cloudServiceOnlineType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="cloudServiceOnlineTypeDto">The cloud service online type dto.</param>
        /// <returns>CloudServiceOnlineType.</returns>
        public static CloudServiceOnlineType FromDto(this global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto cloudServiceOnlineTypeDto)
        {
            // The reverse of ToDto, matching member by member, so each member comes back as
            // itself.
            switch (cloudServiceOnlineTypeDto)
            {
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.FourG:
                    return CloudServiceOnlineType.FourG;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.WIFI:
                    return CloudServiceOnlineType.WIFI;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.Ethernet:
                    return CloudServiceOnlineType.Ethernet;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.Disable:
                    return CloudServiceOnlineType.Disable;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.NoOnline:
                    return CloudServiceOnlineType.NoOnline;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.BasicOnline:
                    // BasicOnline and AdvancedOnline return distinct members; nothing here orders
                    // or ranks them.
                    return CloudServiceOnlineType.BasicOnline;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.AdvancedOnline:
                    return CloudServiceOnlineType.AdvancedOnline;
                case global::FenviDor.HMIWizard.CloudServiceOnlineTypeDto.FBoxCooperate:
                    return CloudServiceOnlineType.FBoxCooperate;
            }

            // The message is the enum's full type name, a dot and the value's text, for example
            // for a cast integer that has no member here.
            throw new InvalidCastException("unknown type:"
                + cloudServiceOnlineTypeDto.GetType()?.ToString()
                + "."
                + cloudServiceOnlineTypeDto.ToString());
        }

        #endregion Public methods
    }
}
