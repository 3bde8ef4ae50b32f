/*
 * Converts vertical text alignment (Top, Center or Bottom) between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. Both switches pair each member with its namesake, so
 * the conversion ignores the numbers behind the members and a round trip returns the original
 * value.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 NumericCharVerticalAlignmentTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class NumericCharVerticalAlignmentTypeExtension
    {
        /// <summary>
        /// 将 <see cref="NumericCharVerticalAlignmentType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentTypeDto ToDto(this NumericCharVerticalAlignmentType numericCharVerticalAlignmentType)
        {
            // The short names resolve by namespace. NumericCharVerticalAlignmentType goes to the
            // enum declared in this file's namespace, and NumericCharVerticalAlignmentTypeDto is
            // found through the using directive.
            switch (numericCharVerticalAlignmentType)
            {
                case NumericCharVerticalAlignmentType.Top:
                    return NumericCharVerticalAlignmentTypeDto.Top;
                case NumericCharVerticalAlignmentType.Center:
                    return NumericCharVerticalAlignmentTypeDto.Center;
                case NumericCharVerticalAlignmentType.Bottom:
                    return NumericCharVerticalAlignmentTypeDto.Bottom;
                // A value matching none of the three names throws InvalidCastException. The
                // message is the full enum type name, a dot and the value's ToString text.
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharVerticalAlignmentType.GetType() + "." + numericCharVerticalAlignmentType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="NumericCharVerticalAlignmentTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentType FromDto(this FenviDor.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentTypeDto numericCharVerticalAlignmentTypeDto)
        {
            // This is the reverse of ToDto, with the same three cases in the same order.
            switch (numericCharVerticalAlignmentTypeDto)
            {
                case NumericCharVerticalAlignmentTypeDto.Top:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentType.Top;
                case NumericCharVerticalAlignmentTypeDto.Center:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentType.Center;
                case NumericCharVerticalAlignmentTypeDto.Bottom:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentType.Bottom;
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharVerticalAlignmentTypeDto.GetType() + "." + numericCharVerticalAlignmentTypeDto.ToString());
            }
        }
    }
}
