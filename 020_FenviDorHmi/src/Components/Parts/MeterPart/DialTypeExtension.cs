/*
 * Converts dial shapes between the HMI enum and the DTO enum in
 * FenviDor.Components.Parts.MeterPart. In both directions it pairs each of the five members with
 * its namesake: RoundHandsUp, RoundHandsDown, OnTheSemicircle, LowerSemiCircle and ArcFromSet.
 * Every shape therefore comes back as itself after ToDto and then FromDto.
 */
namespace FenviDor.Hmi.Components.Parts.MeterPart
{
    using System;
    using FenviDor.Components.Parts.MeterPart;

    /// <summary>
    /// 类型 DialTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class DialTypeExtension
    {
        /// <summary>
        /// 将 <see cref="DialType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.MeterPart.DialTypeDto ToDto(this DialType dialType)
        {
            // The short name DialType resolves to the enum in this file's own namespace, because
            // C# searches the enclosing namespace before the namespace brought in by the using
            // directive. DialTypeDto is found only through that using directive.
            switch (dialType)
            {
                case DialType.RoundHandsUp:
                    return DialTypeDto.RoundHandsUp;
                case DialType.RoundHandsDown:
                    return DialTypeDto.RoundHandsDown;
                case DialType.OnTheSemicircle:
                    return DialTypeDto.OnTheSemicircle;
                case DialType.LowerSemiCircle:
                    return DialTypeDto.LowerSemiCircle;
                case DialType.ArcFromSet:
                    return DialTypeDto.ArcFromSet;
                default:
                    throw new System.InvalidCastException("unknown type:" + dialType.GetType() + "." + dialType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="DialTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.MeterPart.DialType FromDto(this FenviDor.Components.Parts.MeterPart.DialTypeDto dialTypeDto)
        {
            // A value outside the five DTO members, for example an integer cast to DialTypeDto,
            // falls to default and throws InvalidCastException. The message names the full enum
            // type and the value's ToString text.
            switch (dialTypeDto)
            {
                case DialTypeDto.RoundHandsUp:
                    return FenviDor.Hmi.Components.Parts.MeterPart.DialType.RoundHandsUp;
                case DialTypeDto.RoundHandsDown:
                    return FenviDor.Hmi.Components.Parts.MeterPart.DialType.RoundHandsDown;
                case DialTypeDto.OnTheSemicircle:
                    return FenviDor.Hmi.Components.Parts.MeterPart.DialType.OnTheSemicircle;
                case DialTypeDto.LowerSemiCircle:
                    return FenviDor.Hmi.Components.Parts.MeterPart.DialType.LowerSemiCircle;
                case DialTypeDto.ArcFromSet:
                    return FenviDor.Hmi.Components.Parts.MeterPart.DialType.ArcFromSet;
                default:
                    throw new System.InvalidCastException("unknown type:" + dialTypeDto.GetType() + "." + dialTypeDto.ToString());
            }
        }
    }
}
