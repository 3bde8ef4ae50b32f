/*
 * Converts the disk curve's start position between the HMI enum and its DTO enum, for Up, Right,
 * Down, Left and Point. ToDto and FromDto are hand-written inverses with one case per member, so a
 * member added to either enum needs a case in both methods. An unmatched value, such as an integer
 * cast into the enum, throws InvalidCastException with the type name and the value.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DiskCurvePart
{
    /// <summary>
    /// 起始位置类型扩展
    /// </summary>
    public static class DiskCurveStartPositionTypeExtension
    {
        /// <summary>
        /// 起始位置类型转化为数据传输层的类型
        /// </summary>
        /// <param name="diskCurveStartPositionType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto ToDto(this DiskCurveStartPositionType diskCurveStartPositionType)
        {
            // All five start positions map one-to-one by name. The order of the cases does not
            // matter, because each returns directly.
            switch (diskCurveStartPositionType)
            {
                // Up maps to Up. The four sides are neither rotated nor mirrored between the two
                // enums.
                case DiskCurveStartPositionType.Up:
                    return FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Up;
                case DiskCurveStartPositionType.Right:
                    return FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Right;
                case DiskCurveStartPositionType.Down:
                    return FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Down;
                case DiskCurveStartPositionType.Left:
                    return FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Left;
                // Point follows the same name-for-name mapping as the four sides.
                case DiskCurveStartPositionType.Point:
                    return FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Point;
            }
            // Reached only when none of the five cases matched. The message names the HMI enum
            // type, and an undefined value prints as its number.
            throw new InvalidCastException("unknown type:" + diskCurveStartPositionType.GetType() + "." + diskCurveStartPositionType);
        }

        /// <summary>
        /// 数据传输层类型转化为起始位置类型
        /// </summary>
        /// <param name="diskCurveStartPositionTypeDto"></param>
        /// <returns></returns>
        public static DiskCurveStartPositionType FromDto(this FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto diskCurveStartPositionTypeDto)
        {
            // This mirrors ToDto. Each of the five positions must come back as itself, or a
            // reloaded curve starts from a different side.
            switch (diskCurveStartPositionTypeDto)
            {
                // Cases are matched by name, so the DTO's numeric layout need not match the HMI
                // enum's.
                case FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Up:
                    return DiskCurveStartPositionType.Up;
                case FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Right:
                    return DiskCurveStartPositionType.Right;
                case FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Down:
                    return DiskCurveStartPositionType.Down;
                case FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Left:
                    return DiskCurveStartPositionType.Left;
                // Point comes back as Point, completing the five-member round trip.
                case FenviDor.Components.Parts.DiskCurvePart.DiskCurveStartPositionTypeDto.Point:
                    return DiskCurveStartPositionType.Point;
            }
            // The message names the DTO enum type, which tells this failure apart from one raised
            // by ToDto.
            throw new InvalidCastException("unknown type:" + diskCurveStartPositionTypeDto.GetType() + "." + diskCurveStartPositionTypeDto);
        }
    }
}
