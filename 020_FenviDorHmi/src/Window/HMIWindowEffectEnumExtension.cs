using System;
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// Maps window transition effects. Every member exists on both sides.
    /// </summary>
    public static class HMIWindowEffectEnumExtension
    {
        /// <summary>
        /// The message holds only the value, unlike the sibling mappers that also include the type
        /// name.
        /// </summary>
        public static HMIWindowEffectTypeDto ToDto(this HMIWindowEffectType effectType)
        {
            switch (effectType)
            {
                case HMIWindowEffectType.SlowIn:
                    return HMIWindowEffectTypeDto.SlowIn;
                case HMIWindowEffectType.SlowOut:
                    return HMIWindowEffectTypeDto.SlowOut;
                case HMIWindowEffectType.LocatingAppearance:
                    return HMIWindowEffectTypeDto.LocatingAppearance;
                case HMIWindowEffectType.PreviewLocatingAppearance:
                    return HMIWindowEffectTypeDto.PreviewLocatingAppearance;
                default:
                    {
                        throw new InvalidCastException(string.Format("unknown type:{0}", effectType));
                    }
            }
        }

        /// <summary>
        /// Inverse of ToDto. Any stored effect without a member throws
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
                case HMIWindowEffectTypeDto.LocatingAppearance:
                    return HMIWindowEffectType.LocatingAppearance;
                case HMIWindowEffectTypeDto.PreviewLocatingAppearance:
                    return HMIWindowEffectType.PreviewLocatingAppearance;
                default:
                    {
                        throw new InvalidCastException(string.Format("unknown type:{0}", effectTypeDto));
                    }
            }
        }
    }
}
