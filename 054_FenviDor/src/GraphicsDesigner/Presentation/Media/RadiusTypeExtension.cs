using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 半径类型 扩展方法类
    /// </summary>
    public static class RadiusTypeExtension
    {
        /// <summary>
        /// Line, Radius, Absolute and Procent are mapped. Any other value throws InvalidCastException.
        /// </summary>
        public static RadiusTypeDto ToDto(this RadiusType radiusType)
        {
            switch (radiusType)
            {
                case RadiusType.Line:return RadiusTypeDto.Line;
                case RadiusType.Radius:return RadiusTypeDto.Radius;
                case RadiusType.Absolute:
                    return RadiusTypeDto.Absolute;
                case RadiusType.Procent:
                    return RadiusTypeDto.Procent;
                default:
                    throw new System.InvalidCastException("unknown type:" + radiusType.GetType() + "." + radiusType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto with the same cases. Anything else throws.
        /// </summary>
        public static RadiusType FromDto(this RadiusTypeDto radiusTypeDto)
        {
            switch (radiusTypeDto)
            {
                case RadiusTypeDto.Line:return RadiusType.Line;
                case RadiusTypeDto.Radius:return RadiusType.Radius;
                case RadiusTypeDto.Absolute:
                    return RadiusType.Absolute;
                case RadiusTypeDto.Procent:
                    return RadiusType.Procent;
                default:
                    throw new System.InvalidCastException("unknown type:" + radiusTypeDto.GetType() + "." + radiusTypeDto);
            } // switch
        }
    }
}
