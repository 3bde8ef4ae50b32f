/*
 * Extension methods map the window rotation enum to its DTO enum and back, each using a switch
 * over Horizontal and Vertical. Any other value throws InvalidCastException with that value in the
 * message.
 */
using System;
using FenviDor.HMI.Window;

namespace FenviDor.Models.HMI
{
    public static class HMIWindowRotationTypeExtension
    {
        public static HMIWindowRotationTypeDto ToDto(this HMIWindowRotationType rotationType)
        {
            switch (rotationType)
            {
                case HMIWindowRotationType.Horizontal:
                    return HMIWindowRotationTypeDto.Horizontal;
                case HMIWindowRotationType.Vertical:
                    return HMIWindowRotationTypeDto.Vertical;
                default:
                    // For example, (HMIWindowRotationType)5 matches no case, lands here and throws
                    // with the message "unknown type:5".
                    throw new InvalidCastException(string.Format("unknown type:{0}", rotationType));
            }
        }

        public static HMIWindowRotationType FromDto(this HMIWindowRotationTypeDto rotationTypeDto)
        {
            switch (rotationTypeDto)
            {
                case HMIWindowRotationTypeDto.Horizontal:
                    return HMIWindowRotationType.Horizontal;
                case HMIWindowRotationTypeDto.Vertical:
                    return HMIWindowRotationType.Vertical;
                default:
                    throw new InvalidCastException(string.Format("unknown type:{0}", rotationTypeDto));
            }
        }
    }
}
