/*
 * Converts the Constant or Variable value kind between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. It uses one two-case switch per direction that pairs
 * members by name.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 NumericCharValueTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class NumericCharValueTypeExtension
    {
        /// <summary>
        /// 将 <see cref="NumericCharValueType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.NumericCharValueTypeDto ToDto(this NumericCharValueType numericCharValueType)
        {
            // Only Constant and Variable are mapped. Any other value, such as an integer cast to
            // the enum, throws InvalidCastException naming the enum type and the value.
            switch (numericCharValueType)
            {
                case NumericCharValueType.Constant:
                    return NumericCharValueTypeDto.Constant;
                case NumericCharValueType.Variable:
                    return NumericCharValueTypeDto.Variable;
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharValueType.GetType() + "." + numericCharValueType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="NumericCharValueTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType FromDto(this FenviDor.Components.Parts.NumericCharPart.NumericCharValueTypeDto numericCharValueTypeDto)
        {
            // This is the mirror of ToDto, so Constant and Variable each come back as themselves
            // after a round trip. If a kind is added, both switches must gain a case together.
            switch (numericCharValueTypeDto)
            {
                case NumericCharValueTypeDto.Constant:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Constant;
                case NumericCharValueTypeDto.Variable:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable;
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharValueTypeDto.GetType() + "." + numericCharValueTypeDto.ToString());
            }
        }
    }
}
