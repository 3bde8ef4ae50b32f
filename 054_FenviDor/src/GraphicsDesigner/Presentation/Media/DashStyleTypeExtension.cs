/*
 * Converts dash styles between DashStyleType and DashStyleTypeDto, matching the five members
 * Solid, Dash, Dot, DashDot and DashDotDot by name in both directions. Any other value throws
 * InvalidCastException naming the enum type and the value. A new style therefore needs a case in
 * both ToDto and FromDto before it can survive a round trip.
 */
using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 虚线样式 扩展方法类
    /// </summary>
    public static partial class DashStyleTypeExtension
    {
        public static DashStyleTypeDto ToDto(this DashStyleType dashStyleType)
        {
            switch (dashStyleType)
            {
                case DashStyleType.Solid:return DashStyleTypeDto.Solid;
                case DashStyleType.Dash:return DashStyleTypeDto.Dash;
                case DashStyleType.Dot:return DashStyleTypeDto.Dot;
                case DashStyleType.DashDot:return DashStyleTypeDto.DashDot;
                case DashStyleType.DashDotDot:return DashStyleTypeDto.DashDotDot;
                default:
                    throw new System.InvalidCastException("unknown type:"+dashStyleType.GetType()+ "." + dashStyleType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto: for example, DashStyleTypeDto.DashDot returns DashStyleType.DashDot,
        /// and an unlisted value throws.
        /// </summary>
        public static DashStyleType FromDto(this DashStyleTypeDto dashStyleTypeDto)
        {
            switch (dashStyleTypeDto)
            {
                case DashStyleTypeDto.Solid:return DashStyleType.Solid;
                case DashStyleTypeDto.Dash:return DashStyleType.Dash;
                case DashStyleTypeDto.Dot:return DashStyleType.Dot;
                case DashStyleTypeDto.DashDot:return DashStyleType.DashDot;
                case DashStyleTypeDto.DashDotDot:return DashStyleType.DashDotDot;
                default:
                    throw new System.InvalidCastException("unknown type:" + dashStyleTypeDto.GetType() + "." + dashStyleTypeDto);
            } // switch
        }
    }
}
