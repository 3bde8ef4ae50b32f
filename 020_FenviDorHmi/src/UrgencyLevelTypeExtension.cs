using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Maps alarm urgency levels. The editor names (HIGH_LEVEL) and the stored names (HighLevel)
    /// are spelled differently, so they are paired by case, not by name.
    /// </summary>
    public static class UrgencyLevelTypeExtension
    {
        /// <summary>
        /// Three levels are mapped. Any other value throws InvalidCastException.
        /// </summary>
        public static UrgencyLevelTypeDto ToDto(this UrgencyLevelType urgencyLevelType)
        {
            switch (urgencyLevelType)
            {
                case UrgencyLevelType.HIGH_LEVEL:
                    {
                        return UrgencyLevelTypeDto.HighLevel;
                    }

                case UrgencyLevelType.NORMAL_LEVEL:
                    {
                        return UrgencyLevelTypeDto.NormalLevel;
                    }

                case UrgencyLevelType.LOW_LEVEL:
                    {
                        return UrgencyLevelTypeDto.LowLevel;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + urgencyLevelType.GetType() + "." + urgencyLevelType);
                    }
            }
        }

        /// <summary>
        /// Inverse of ToDto. A new stored level must be added here as well as in ToDto, or loading
        /// it throws.
        /// </summary>
        public static UrgencyLevelType FromDto(this UrgencyLevelTypeDto urgencyLevelTypeDto)
        {
            switch (urgencyLevelTypeDto)
            {
                case UrgencyLevelTypeDto.HighLevel:
                    {
                        return UrgencyLevelType.HIGH_LEVEL;
                    }

                case UrgencyLevelTypeDto.NormalLevel:
                    {
                        return UrgencyLevelType.NORMAL_LEVEL;
                    }

                case UrgencyLevelTypeDto.LowLevel:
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
