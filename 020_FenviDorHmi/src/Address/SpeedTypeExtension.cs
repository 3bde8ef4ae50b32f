using System;
using Dto = FenviDor.Models.HMI;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// Maps speeds one-to-one both ways; adding a speed requires a case in each method, or
    /// conversion throws.
    /// </summary>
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
                case SpeedType.T100ms:
                    return Dto.SpeedTypeDto.T100ms;
                case SpeedType.Speed0:
                    return Dto.SpeedTypeDto.Speed0;
                case SpeedType.Speed1:
                    return Dto.SpeedTypeDto.Speed1;
                case SpeedType.Speed2:
                    return Dto.SpeedTypeDto.Speed2;
                case SpeedType.Medium:
                    return Dto.SpeedTypeDto.Medium;
                case SpeedType.UnLimited:
                    return Dto.SpeedTypeDto.UnLimited;
                case SpeedType.UseRefAddress:
                    return Dto.SpeedTypeDto.UseRefAddress;
                default:
                    // Values with no case, such as an integer cast to the enum, fail here instead
                    // of defaulting to Normal.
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
                case Dto.SpeedTypeDto.T100ms:
                    return SpeedType.T100ms;
                case Dto.SpeedTypeDto.Speed0:
                    return SpeedType.Speed0;
                case Dto.SpeedTypeDto.Speed1:
                    return SpeedType.Speed1;
                case Dto.SpeedTypeDto.Speed2:
                    return SpeedType.Speed2;
                case Dto.SpeedTypeDto.Medium:
                    return SpeedType.Medium;
                case Dto.SpeedTypeDto.UnLimited:
                    return SpeedType.UnLimited;
                case Dto.SpeedTypeDto.UseRefAddress:
                    return SpeedType.UseRefAddress;
                default:
                    throw new InvalidCastException("unknown type:" + speedTypeDto.GetType() + "." + speedTypeDto);
            }
        }
    }
}
