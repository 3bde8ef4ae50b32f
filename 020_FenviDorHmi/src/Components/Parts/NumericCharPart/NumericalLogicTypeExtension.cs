/*
 * Converts the logic operator (AND, OR or XOR) between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. Each member maps to its namesake in both directions.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 NumericalLogicTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class NumericalLogicTypeExtension
    {
        /// <summary>
        /// 将 <see cref="NumericalLogicType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.NumericalLogicTypeDto ToDto(this NumericalLogicType numericalLogicType)
        {
            // Only the operator's identity is converted; no logic is applied to any operand here.
            switch (numericalLogicType)
            {
                case NumericalLogicType.AND:
                    return NumericalLogicTypeDto.AND;
                case NumericalLogicType.OR:
                    return NumericalLogicTypeDto.OR;
                case NumericalLogicType.XOR:
                    return NumericalLogicTypeDto.XOR;
                // A value outside the three operators throws InvalidCastException. The message
                // gives the full enum type name and the value's ToString text.
                default:
                    throw new System.InvalidCastException("unknown type:" + numericalLogicType.GetType() + "." + numericalLogicType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="NumericalLogicTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalLogicType FromDto(this FenviDor.Components.Parts.NumericCharPart.NumericalLogicTypeDto numericalLogicTypeDto)
        {
            // This is the reverse of ToDto with the same three cases, so AND, OR and XOR each come
            // back as themselves.
            switch (numericalLogicTypeDto)
            {
                case NumericalLogicTypeDto.AND:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalLogicType.AND;
                case NumericalLogicTypeDto.OR:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalLogicType.OR;
                case NumericalLogicTypeDto.XOR:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalLogicType.XOR;
                default:
                    throw new System.InvalidCastException("unknown type:" + numericalLogicTypeDto.GetType() + "." + numericalLogicTypeDto.ToString());
            }
        }
    }
}
