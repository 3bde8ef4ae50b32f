/*
 * Converts the pop-up key position between the HMI enum and the DTO enum in
 * FenviDor.Components.Parts.NumericCharPart. Each of the nine member names has a column before the
 * underscore (Left, Center or Right) and a row after it (Up, Center or Down). Both switches map
 * each of the nine to the member of the same name. Converting with ToDto and back with FromDto
 * therefore returns the original position.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 KeyPopPositionDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class KeyPopPositionExtension
    {
        /// <summary>
        /// 将 <see cref="KeyPopPosition"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.KeyPopPositionDto ToDto(this KeyPopPosition keyPopPosition)
        {
            // KeyPopPosition resolves to the enum in this file's namespace ahead of the imported
            // DTO namespace. KeyPopPositionDto comes from the using directive.
            switch (keyPopPosition)
            {
                case KeyPopPosition.Left_Up:
                    return KeyPopPositionDto.Left_Up;
                case KeyPopPosition.Left_Center:
                    return KeyPopPositionDto.Left_Center;
                case KeyPopPosition.Left_Down:
                    return KeyPopPositionDto.Left_Down;
                case KeyPopPosition.Center_Up:
                    return KeyPopPositionDto.Center_Up;
                case KeyPopPosition.Center_Center:
                    return KeyPopPositionDto.Center_Center;
                case KeyPopPosition.Center_Down:
                    return KeyPopPositionDto.Center_Down;
                case KeyPopPosition.Right_Up:
                    return KeyPopPositionDto.Right_Up;
                case KeyPopPosition.Right_Center:
                    return KeyPopPositionDto.Right_Center;
                case KeyPopPosition.Right_Down:
                    return KeyPopPositionDto.Right_Down;
                // This is reached only by a value equal to none of the nine names. It throws
                // InvalidCastException with a message made of the enum's full type name, a dot and
                // the value's ToString text.
                default:
                    throw new System.InvalidCastException("unknown type:" + keyPopPosition.GetType() + "." + keyPopPosition.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="KeyPopPositionDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition FromDto(this FenviDor.Components.Parts.NumericCharPart.KeyPopPositionDto keyPopPositionDto)
        {
            // Each of the nine DTO cases returns the fully qualified HMI member. A position added
            // to one enum without a case in both switches throws here or in ToDto.
            switch (keyPopPositionDto)
            {
                case KeyPopPositionDto.Left_Up:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Left_Up;
                case KeyPopPositionDto.Left_Center:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Left_Center;
                case KeyPopPositionDto.Left_Down:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Left_Down;
                case KeyPopPositionDto.Center_Up:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Center_Up;
                case KeyPopPositionDto.Center_Center:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Center_Center;
                case KeyPopPositionDto.Center_Down:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Center_Down;
                case KeyPopPositionDto.Right_Up:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Right_Up;
                case KeyPopPositionDto.Right_Center:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Right_Center;
                case KeyPopPositionDto.Right_Down:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition.Right_Down;
                default:
                    throw new System.InvalidCastException("unknown type:" + keyPopPositionDto.GetType() + "." + keyPopPositionDto.ToString());
            }
        }
    }
}
