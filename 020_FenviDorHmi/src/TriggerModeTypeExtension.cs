/*
 * Converts the trigger mode type between the model enum and its DTO, covering TwoWay, OnToOff,
 * OffToOn and Stable in both directions. The two methods are exact inverses over these four
 * members, and each throws InvalidCastException for any other value.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class TriggerModeTypeExtension
    {
        /// <summary>
        /// Matches by member name, not by numeric value, so the two enums may order their members
        /// differently without changing the result.
        /// </summary>
        public static TriggerModeTypeDto ToDto(this TriggerModeType triggerModeType)
        {
            switch (triggerModeType)
            {
                case TriggerModeType.TwoWay:
                    {
                        return TriggerModeTypeDto.TwoWay;
                    }

                case TriggerModeType.OnToOff:
                    {
                        return TriggerModeTypeDto.OnToOff;
                    }

                case TriggerModeType.OffToOn:
                    {
                        return TriggerModeTypeDto.OffToOn;
                    }

                case TriggerModeType.Stable:
                    {
                        return TriggerModeTypeDto.Stable;
                    }

                // Reached only for undefined values, since all four named members are handled
                // above; the message carries the type name and the value.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + triggerModeType.GetType() + "." + triggerModeType);
                    }
            }
        }

        /// <summary>
        /// A DTO value outside the four members stops the conversion with an exception instead of
        /// falling back to a default.
        /// </summary>
        public static TriggerModeType FromDto(this TriggerModeTypeDto triggerModeTypeDto)
        {
            switch (triggerModeTypeDto)
            {
                case TriggerModeTypeDto.TwoWay:
                    {
                        return TriggerModeType.TwoWay;
                    }

                case TriggerModeTypeDto.OnToOff:
                    {
                        return TriggerModeType.OnToOff;
                    }

                case TriggerModeTypeDto.OffToOn:
                    {
                        return TriggerModeType.OffToOn;
                    }

                case TriggerModeTypeDto.Stable:
                    {
                        return TriggerModeType.Stable;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + triggerModeTypeDto.GetType() + "." + triggerModeTypeDto);
                    }
            }
        }
    }
}
