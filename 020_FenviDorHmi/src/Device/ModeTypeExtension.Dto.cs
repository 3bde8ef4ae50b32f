/*
 * Converts the mode setting, one of Master, Slave, Serial, HMI or Source_Station, between the
 * device enum and the Dto enum in the HMIWizard namespace, in both directions. The two methods
 * list the same five members and are exact inverses over them. An unlisted value throws
 * InvalidCastException whichever way it is converted.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class ModeTypeExtension.
    /// </summary>
    public static class ModeTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="modeType">The mode type.</param>
        /// <returns>FenviDor.HMIWizard.ModeTypeDto.</returns>
        public static global::FenviDor.HMIWizard.ModeTypeDto ToDto(this ModeType modeType)
        {
            // Each role is matched by name.
            switch (modeType)
            {
                // Master and Slave are separate members; pairing either with the other's namesake
                // would compile and run but return the other role.
                case ModeType.Master:
                    return global::FenviDor.HMIWizard.ModeTypeDto.Master;
                case ModeType.Slave:
                    return global::FenviDor.HMIWizard.ModeTypeDto.Slave;
                case ModeType.Serial:
                    return global::FenviDor.HMIWizard.ModeTypeDto.Serial;
                case ModeType.HMI:
                    return global::FenviDor.HMIWizard.ModeTypeDto.HMI;
                // Source_Station keeps its underscore in both enums, and the case must name it
                // exactly as each enum spells it.
                case ModeType.Source_Station:
                    return global::FenviDor.HMIWizard.ModeTypeDto.Source_Station;
            }

            // Any value outside the listed roles throws, so an unlisted role is never saved silently.
            throw new InvalidCastException("unknown type:"
                + modeType.GetType()?.ToString()
                + "."
                + modeType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="modeTypeDto">The mode type dto.</param>
        /// <returns>ModeType.</returns>
        public static ModeType FromDto(this global::FenviDor.HMIWizard.ModeTypeDto modeTypeDto)
        {
            // Reverse of ToDto over the same five members; a member added to either enum needs a
            // case here too.
            switch (modeTypeDto)
            {
                case global::FenviDor.HMIWizard.ModeTypeDto.Master:
                    return ModeType.Master;
                case global::FenviDor.HMIWizard.ModeTypeDto.Slave:
                    return ModeType.Slave;
                case global::FenviDor.HMIWizard.ModeTypeDto.Serial:
                    return ModeType.Serial;
                case global::FenviDor.HMIWizard.ModeTypeDto.HMI:
                    return ModeType.HMI;
                case global::FenviDor.HMIWizard.ModeTypeDto.Source_Station:
                    return ModeType.Source_Station;
            }

            // The message joins the full type name, a dot and the value's text, for a Dto value
            // with no device member.
            throw new InvalidCastException("unknown type:"
                + modeTypeDto.GetType()?.ToString()
                + "."
                + modeTypeDto.ToString());
        }

        #endregion Public methods
    }
}
