/*
 * Maps the page-switch target kind (previous, next or custom page) between the model enum and its
 * DTO in both directions.
 */
using System.ComponentModel;
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    public static class HMIWindowSwitchPageTypeExtension
    {
        public static HMIWindowSwitchPageTypeDto ToDto(this HMIWindowSwitchPageType hmiWindowSwitchPageType)
        {
            switch (hmiWindowSwitchPageType)
            {
                case HMIWindowSwitchPageType.PreviousPage:
                    return HMIWindowSwitchPageTypeDto.PreviousPage;
                case HMIWindowSwitchPageType.NextPage:
                    return HMIWindowSwitchPageTypeDto.NextPage;
                case HMIWindowSwitchPageType.CustomPage:
                    return HMIWindowSwitchPageTypeDto.CustomPage;
                // Unlike the other mappers, this one throws InvalidEnumArgumentException from
                // System.ComponentModel with only the value in the message. Callers that catch
                // InvalidCastException will not catch it.
                default:
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}", hmiWindowSwitchPageType));
            }
        }

        /// <summary>
        /// Inverse of ToDto over the same three members; any other DTO value throws the same
        /// InvalidEnumArgumentException.
        /// </summary>
        public static HMIWindowSwitchPageType FromDto(this HMIWindowSwitchPageTypeDto hmiWindowSwitchPageTypeDto)
        {
            switch (hmiWindowSwitchPageTypeDto)
            {
                case HMIWindowSwitchPageTypeDto.PreviousPage:
                    return HMIWindowSwitchPageType.PreviousPage;
                case HMIWindowSwitchPageTypeDto.NextPage:
                    return HMIWindowSwitchPageType.NextPage;
                case HMIWindowSwitchPageTypeDto.CustomPage:
                    return HMIWindowSwitchPageType.CustomPage;
                default:
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}", hmiWindowSwitchPageTypeDto));
            }
        }
    }
}
