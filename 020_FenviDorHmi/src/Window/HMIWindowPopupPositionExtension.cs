/*
 * Maps the popup position choice, Center or Custom, between the model enum and its DTO in both
 * directions.
 */
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    public static class HMIWindowPopupPositionExtension
    {
        public static HMIWindowPopupPositionDto ToDto(this HMIWindowPopupPosition hMIWindowPopupPosition)
        {
            switch (hMIWindowPopupPosition)
            {
                case HMIWindowPopupPosition.Center:
                    {
                        return HMIWindowPopupPositionDto.Center;
                    }

                // Custom maps to Custom by name; only the enum member is converted here.
                case HMIWindowPopupPosition.Custom:
                    {
                        return HMIWindowPopupPositionDto.Custom;
                    }

                // Any value other than Center or Custom throws InvalidCastException whose message
                // joins the type name, a dot and the value.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + hMIWindowPopupPosition.GetType() + "." + hMIWindowPopupPosition);
                    }
            }
        }

        /// <summary>
        /// Inverse of ToDto, so a Center or Custom DTO round-trips to the same member.
        /// </summary>
        public static HMIWindowPopupPosition FromDto(this HMIWindowPopupPositionDto hMIWindowPopupPositionDto)
        {
            switch (hMIWindowPopupPositionDto)
            {
                case HMIWindowPopupPositionDto.Center:
                    {
                        return HMIWindowPopupPosition.Center;
                    }

                case HMIWindowPopupPositionDto.Custom:
                    {
                        return HMIWindowPopupPosition.Custom;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + hMIWindowPopupPositionDto.GetType() + "." + hMIWindowPopupPositionDto);
                    }
            }
        }
    }
}
