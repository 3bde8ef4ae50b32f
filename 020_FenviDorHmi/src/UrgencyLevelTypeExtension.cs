/*
 * Converts alarm urgency for the three levels HIGH, NORMAL and LOW, in both directions. Each
 * direction switches on the member and throws InvalidCastException for anything else, so ToDto and
 * FromDto undo each other for every named level.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Maps alarm urgency levels. The model and the DTO share the member names (HIGH_LEVEL, ...),
    /// which the files also store.
    /// </summary>
    public static class UrgencyLevelTypeExtension
    {
        /// <summary>
        /// Matches by member, so the numeric values of the two enums need not agree.
        /// </summary>
        public static UrgencyLevelTypeDto ToDto(this UrgencyLevelType urgencyLevelType)
        {
            switch (urgencyLevelType)
            {
                case UrgencyLevelType.HIGH_LEVEL:
                    {
                        return UrgencyLevelTypeDto.HIGH_LEVEL;
                    }

                case UrgencyLevelType.NORMAL_LEVEL:
                    {
                        return UrgencyLevelTypeDto.NORMAL_LEVEL;
                    }

                case UrgencyLevelType.LOW_LEVEL:
                    {
                        return UrgencyLevelTypeDto.LOW_LEVEL;
                    }

                // An undefined value, such as an integer cast to UrgencyLevelType, lands here; the
                // message is the type name, a dot and the value.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + urgencyLevelType.GetType() + "." + urgencyLevelType);
                    }
            }
        }

        /// <summary>
        /// A DTO that is not one of the three levels throws instead of being mapped to a default
        /// level.
        /// </summary>
        public static UrgencyLevelType FromDto(this UrgencyLevelTypeDto urgencyLevelTypeDto)
        {
            switch (urgencyLevelTypeDto)
            {
                case UrgencyLevelTypeDto.HIGH_LEVEL:
                    {
                        return UrgencyLevelType.HIGH_LEVEL;
                    }

                case UrgencyLevelTypeDto.NORMAL_LEVEL:
                    {
                        return UrgencyLevelType.NORMAL_LEVEL;
                    }

                case UrgencyLevelTypeDto.LOW_LEVEL:
                    {
                        return UrgencyLevelType.LOW_LEVEL;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + urgencyLevelTypeDto.GetType() + "." + urgencyLevelTypeDto);
                    }
            }
        }
    }
}
