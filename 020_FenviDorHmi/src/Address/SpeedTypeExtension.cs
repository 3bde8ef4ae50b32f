/*
 * Converts speed settings in both directions between the HMI SpeedType enum and its DTO
 * counterpart. Normal, Fast and Slow each map to the member of the same name, so each survives a
 * round trip unchanged. Any other value, such as an undefined number cast to either enum, reaches
 * the default branch and throws InvalidCastException naming the enum type and the value.
 */
using System;
using Dto = FenviDor.Models.HMI;

namespace FenviDor.Hmi.Address
{
    public static class SpeedTypeExtension
    {
        public static Dto.SpeedTypeDto ToDto(this SpeedType speedType)
        {
            switch (speedType)
            {
                case SpeedType.Normal:
                    return Dto.SpeedTypeDto.Normal;
                case SpeedType.Fast:
                    return Dto.SpeedTypeDto.Fast;
                case SpeedType.Slow:
                    return Dto.SpeedTypeDto.Slow;
                default:
                    throw new InvalidCastException("unknown type:" + speedType.GetType() + "." + speedType);
            }
        }

        public static SpeedType FromDto(this Dto.SpeedTypeDto speedTypeDto)
        {
            switch (speedTypeDto)
            {
                case Dto.SpeedTypeDto.Normal:
                    return SpeedType.Normal;
                case Dto.SpeedTypeDto.Fast:
                    return SpeedType.Fast;
                case Dto.SpeedTypeDto.Slow:
                    return SpeedType.Slow;
                default:
                    throw new InvalidCastException("unknown type:" + speedTypeDto.GetType() + "." + speedTypeDto);
            }
        }
    }
}
