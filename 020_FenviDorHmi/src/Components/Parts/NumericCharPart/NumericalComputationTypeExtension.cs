/*
 * Converts the numerical computation kind between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. The five kinds are RatioTransformation, Zoom,
 * LogicOperation, Displacement and SubMacro. Each is paired with its namesake in both directions,
 * so every kind comes back as itself after ToDto and then FromDto.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 NumericalComputationTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class NumericalComputationTypeExtension
    {
        /// <summary>
        /// 将 <see cref="NumericalComputationType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.NumericalComputationTypeDto ToDto(this NumericalComputationType numericalComputationType)
        {
            // Matching is by name, so LogicOperation maps to LogicOperation even if the two enums
            // give it different integers.
            switch (numericalComputationType)
            {
                case NumericalComputationType.RatioTransformation:
                    return NumericalComputationTypeDto.RatioTransformation;
                case NumericalComputationType.Zoom:
                    return NumericalComputationTypeDto.Zoom;
                case NumericalComputationType.LogicOperation:
                    return NumericalComputationTypeDto.LogicOperation;
                case NumericalComputationType.Displacement:
                    return NumericalComputationTypeDto.Displacement;
                case NumericalComputationType.SubMacro:
                    return NumericalComputationTypeDto.SubMacro;
                // Any value outside the five names reaches this branch and throws
                // InvalidCastException. A kind added to NumericalComputationType without a case
                // here therefore fails on its first conversion instead of mapping to the wrong
                // kind.
                default:
                    throw new System.InvalidCastException("unknown type:" + numericalComputationType.GetType() + "." + numericalComputationType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="NumericalComputationTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType FromDto(this FenviDor.Components.Parts.NumericCharPart.NumericalComputationTypeDto numericalComputationTypeDto)
        {
            // These are the same five cases in reverse. Keep this list matched to ToDto so that
            // each kind round-trips, because a DTO member with no case here throws.
            switch (numericalComputationTypeDto)
            {
                case NumericalComputationTypeDto.RatioTransformation:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType.RatioTransformation;
                case NumericalComputationTypeDto.Zoom:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType.Zoom;
                case NumericalComputationTypeDto.LogicOperation:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType.LogicOperation;
                case NumericalComputationTypeDto.Displacement:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType.Displacement;
                case NumericalComputationTypeDto.SubMacro:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType.SubMacro;
                default:
                    throw new System.InvalidCastException("unknown type:" + numericalComputationTypeDto.GetType() + "." + numericalComputationTypeDto.ToString());
            }
        }
    }
}
