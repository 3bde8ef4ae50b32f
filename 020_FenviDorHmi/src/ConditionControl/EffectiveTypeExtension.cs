using System;
using FenviDor.Components.Common.Condition;

namespace FenviDor.Hmi.ConditionControl
{
    /// <summary>
    /// Converts when a condition control applies between the editor enum and its stored form; Always and Condition
    /// in both directions.
    /// </summary>
    public static class EffectiveTypeExtension
    {
        public static EffectiveTypeDto ToDto(this EffectiveType effectiveType)
        {
            switch (effectiveType)
            {
                case EffectiveType.Always:
                    return EffectiveTypeDto.Always;
                case EffectiveType.Condition:
                    return EffectiveTypeDto.Condition;
                default:
                    throw new InvalidCastException("unknown type:" + effectiveType.GetType() + "." + effectiveType);
            }
        }

        public static EffectiveType FromDto(this EffectiveTypeDto effectiveTypeDto)
        {
            switch (effectiveTypeDto)
            {
                case EffectiveTypeDto.Always:
                    return EffectiveType.Always;
                case EffectiveTypeDto.Condition:
                    return EffectiveType.Condition;
                default:
                    throw new InvalidCastException("unknown type:" + effectiveTypeDto.GetType() + "." + effectiveTypeDto);
            }
        }
    }
}
