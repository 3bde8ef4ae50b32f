/*
 * Converts bar shapes between BarShape and BarShapeDto, matching six members by name: Clavate,
 * Sector, Uniform, OrientationDependent, Fan and Horizontal. Because the switches compare names,
 * the two enums may number these members differently. A round trip returns the starting value, and
 * any unlisted value throws InvalidCastException in either direction.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 进度条形状 扩展方法类
    /// </summary>
    public static class BarShapeExtension
    {
        public static BarShapeDto ToDto(this BarShape barShape)
        {
            switch (barShape)
            {
                case BarShape.Clavate:
                    return BarShapeDto.Clavate;
                case BarShape.Sector:
                    return BarShapeDto.Sector;
                case BarShape.Uniform:
                    return BarShapeDto.Uniform;
                case BarShape.OrientationDependent:
                    return BarShapeDto.OrientationDependent;
                case BarShape.Fan:
                    return BarShapeDto.Fan;
                case BarShape.Horizontal:
                    return BarShapeDto.Horizontal;
                default:
                    // The message is "unknown type:", the full type name, a dot and the value.
                    throw new System.InvalidCastException("unknown type:" + barShape.GetType() + "." + barShape);
            }
        }

        /// <summary>
        /// Inverse of ToDto with the same six cases. A BarShapeDto with no case, such as a number
        /// that matches no member, throws rather than becoming Clavate.
        /// </summary>
        public static BarShape FromDto(this BarShapeDto barShapeDto)
        {
            switch (barShapeDto)
            {
                case BarShapeDto.Clavate:
                    return BarShape.Clavate;
                case BarShapeDto.Sector:
                    return BarShape.Sector;
                case BarShapeDto.Uniform:
                    return BarShape.Uniform;
                case BarShapeDto.OrientationDependent:
                    return BarShape.OrientationDependent;
                case BarShapeDto.Fan:
                    return BarShape.Fan;
                case BarShapeDto.Horizontal:
                    return BarShape.Horizontal;
                default:
                    throw new System.InvalidCastException("unknown type:" + barShapeDto.GetType() + "." + barShapeDto);
            }
        }
    }
}
