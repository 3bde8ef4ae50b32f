/*
 * Maps the window effect type, SlowIn or SlowOut, between the model enum and its DTO in both
 * directions.
 */
using System;
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    public static class HMIWindowEffectEnumExtension
    {
        public static HMIWindowEffectTypeDto ToDto(this HMIWindowEffectType effectType)
        {
            switch (effectType)
            {
                case HMIWindowEffectType.SlowIn:
                    return HMIWindowEffectTypeDto.SlowIn;
                case HMIWindowEffectType.SlowOut:
                    return HMIWindowEffectTypeDto.SlowOut;
                default:
                    {
                        // Unlike the sibling mappers, the message here holds only the value,
                        // formatted through string.Format, without the enum type name.
                        throw new InvalidCastException(string.Format("unknown type:{0}", effectType));
                    }
            }
        }

        /// <summary>
        /// Inverse of ToDto; any DTO value other than SlowIn or SlowOut throws
        /// InvalidCastException.
        /// </summary>
        public static HMIWindowEffectType FromDto(this HMIWindowEffectTypeDto effectTypeDto)
        {
            switch (effectTypeDto)
            {
                case HMIWindowEffectTypeDto.SlowIn:
                    return HMIWindowEffectType.SlowIn;
                case HMIWindowEffectTypeDto.SlowOut:
                    return HMIWindowEffectType.SlowOut;
                default:
                    {
                        throw new InvalidCastException(string.Format("unknown type:{0}", effectTypeDto));
                    }
            }
        }
    }
}
