/*
 * Converts bar types between BarType and BarTypeDto, matching Standard, Declinational, Rect and
 * Sector by name in both directions. Both switches share the same four cases, so a round trip
 * returns the starting value. Any other value throws InvalidCastException naming the enum type and
 * the value.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 进度条类型 扩展方法类
    /// </summary>
    public static class BarTypeExtension
    {
        public static BarTypeDto ToDto(this BarType barType)
        {
            switch (barType)
            {
                case BarType.Standard:
                    return BarTypeDto.Standard;
                case BarType.Declinational:
                    return BarTypeDto.Declinational;
                case BarType.Rect:
                    return BarTypeDto.Rect;
                case BarType.Sector:
                    return BarTypeDto.Sector;
                default:
                    throw new System.InvalidCastException("unknown type:" + barType.GetType() + "." + barType);
            }
        }

        /// <summary>
        /// Inverse of ToDto: BarTypeDto.Rect returns BarType.Rect, and an unmatched value throws
        /// instead of becoming Standard.
        /// </summary>
        public static BarType FromDto(this BarTypeDto barTypeDto)
        {
            switch (barTypeDto)
            {
                case BarTypeDto.Standard:
                    return BarType.Standard;
                case BarTypeDto.Declinational:
                    return BarType.Declinational;
                case BarTypeDto.Rect:
                    return BarType.Rect;
                case BarTypeDto.Sector:
                    return BarType.Sector;
                default:
                    throw new System.InvalidCastException("unknown type:" + barTypeDto.GetType() + "." + barTypeDto);
            }
        }
    }
}
