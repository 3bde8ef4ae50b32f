/*
 * Converts horizontal text alignment (Left, Center or Right) between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. Each direction is a switch that pairs a member with
 * its namesake, so alignment values come back unchanged after a round trip.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 NumericCharHorizontalAlignmentTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class NumericCharHorizontalAlignmentTypeExtension
    {
        /// <summary>
        /// 将 <see cref="NumericCharHorizontalAlignmentType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentTypeDto ToDto(this NumericCharHorizontalAlignmentType numericCharHorizontalAlignmentType)
        {
            // This Center belongs to the horizontal enum only. The vertical alignment enum has its
            // own Center and is converted by NumericCharVerticalAlignmentTypeExtension, so the two
            // are never mixed here.
            switch (numericCharHorizontalAlignmentType)
            {
                case NumericCharHorizontalAlignmentType.Left:
                    return NumericCharHorizontalAlignmentTypeDto.Left;
                case NumericCharHorizontalAlignmentType.Center:
                    return NumericCharHorizontalAlignmentTypeDto.Center;
                case NumericCharHorizontalAlignmentType.Right:
                    return NumericCharHorizontalAlignmentTypeDto.Right;
                // Any value outside the three names throws InvalidCastException. The message is
                // the full enum type name, a dot and the value's ToString text.
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharHorizontalAlignmentType.GetType() + "." + numericCharHorizontalAlignmentType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="NumericCharHorizontalAlignmentTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentType FromDto(this FenviDor.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentTypeDto numericCharHorizontalAlignmentTypeDto)
        {
            // This is the reverse mapping with the same three cases. A new alignment added to
            // either enum needs a case in both switches, or converting it throws.
            switch (numericCharHorizontalAlignmentTypeDto)
            {
                case NumericCharHorizontalAlignmentTypeDto.Left:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentType.Left;
                case NumericCharHorizontalAlignmentTypeDto.Center:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentType.Center;
                case NumericCharHorizontalAlignmentTypeDto.Right:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentType.Right;
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharHorizontalAlignmentTypeDto.GetType() + "." + numericCharHorizontalAlignmentTypeDto.ToString());
            }
        }
    }
}
