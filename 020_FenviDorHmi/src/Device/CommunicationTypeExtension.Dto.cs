/*
 * Converts the communication port type between the device enum and the Dto enum in the HMIWizard
 * namespace, in both directions. The six members, RS232, the two RS485 variants, CAN, USB and
 * None, each map to the member of the same name, so ToDto followed by FromDto returns the original
 * value. Anything outside them throws InvalidCastException, so a new port type needs a case in
 * both methods.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class CommunicationTypeExtension.
    /// </summary>
    public static class CommunicationTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="communicationType">The communication type.</param>
        /// <returns>FenviDor.HMIWizard.CommunicationTypeDto.</returns>
        public static global::FenviDor.HMIWizard.CommunicationTypeDto ToDto(this CommunicationType communicationType)
        {
            switch (communicationType)
            {
                case CommunicationType.RS232:
                    return global::FenviDor.HMIWizard.CommunicationTypeDto.RS232;
                // RS485_4 and RS485_2 are distinct members and must stay paired with their exact
                // namesakes; swapping them would not throw, it would return the other variant.
                case CommunicationType.RS485_4:
                    return global::FenviDor.HMIWizard.CommunicationTypeDto.RS485_4;
                case CommunicationType.RS485_2:
                    return global::FenviDor.HMIWizard.CommunicationTypeDto.RS485_2;
                case CommunicationType.CAN:
                    return global::FenviDor.HMIWizard.CommunicationTypeDto.CAN;
                // None is an ordinary member here, converted like the others rather than treated
                // as missing input.
                case CommunicationType.None:
                    return global::FenviDor.HMIWizard.CommunicationTypeDto.None;
                case CommunicationType.USB:
                    return global::FenviDor.HMIWizard.CommunicationTypeDto.USB;
            }

            // For an unlisted value, such as a cast integer, the message joins the full type name,
            // a dot and the value's text.
            throw new InvalidCastException("unknown type:"
                + communicationType.GetType()?.ToString()
                + "."
                + communicationType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="communicationTypeDto">The communication type dto.</param>
        /// <returns>CommunicationType.</returns>
        public static CommunicationType FromDto(this global::FenviDor.HMIWizard.CommunicationTypeDto communicationTypeDto)
        {
            // Reverse of ToDto with the same six cases; case order has no effect, only the member
            // labels matter.
            switch (communicationTypeDto)
            {
                case global::FenviDor.HMIWizard.CommunicationTypeDto.RS232:
                    return CommunicationType.RS232;
                case global::FenviDor.HMIWizard.CommunicationTypeDto.RS485_4:
                    return CommunicationType.RS485_4;
                case global::FenviDor.HMIWizard.CommunicationTypeDto.RS485_2:
                    return CommunicationType.RS485_2;
                case global::FenviDor.HMIWizard.CommunicationTypeDto.CAN:
                    return CommunicationType.CAN;
                case global::FenviDor.HMIWizard.CommunicationTypeDto.None:
                    return CommunicationType.None;
                case global::FenviDor.HMIWizard.CommunicationTypeDto.USB:
                    return CommunicationType.USB;
            }

            throw new InvalidCastException("unknown type:"
                + communicationTypeDto.GetType()?.ToString()
                + "."
                + communicationTypeDto.ToString());
        }

        #endregion Public methods
    }
}
