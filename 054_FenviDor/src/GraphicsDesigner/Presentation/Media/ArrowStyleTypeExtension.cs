using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 箭头样式 扩展方法类
    /// </summary>
    public static class ArrowStyleTypeExtension
    {
        /// <summary>
        /// Maps each drawing arrow style to its stored member, one to one. Any value outside the
        /// six listed throws InvalidCastException. That includes a number cast into the enum. Add a
        /// case here whenever a member is added.
        /// </summary>
        public static ArrowStyleTypeDto ToDto(this ArrowStyleType arrowStyleType)
        {
            switch (arrowStyleType)
            {
                case ArrowStyleType.CommonLeft:
                    return ArrowStyleTypeDto.CommonLeft;
                case ArrowStyleType.CommonRight:
                    return ArrowStyleTypeDto.CommonRight;
                case ArrowStyleType.CommonBoth:
                    return ArrowStyleTypeDto.CommonBoth;
                case ArrowStyleType.SolidLeft:
                    return ArrowStyleTypeDto.SolidLeft;
                case ArrowStyleType.SolidRight:
                    return ArrowStyleTypeDto.SolidRight;
                case ArrowStyleType.SolidBoth:
                    return ArrowStyleTypeDto.SolidBoth;
                default:
                    // The message carries the enum type and value, which helps find the unmapped
                    // member.
                    throw new System.InvalidCastException("unknown type:" + arrowStyleType.GetType() + "." + arrowStyleType);
            } // switch
        }

        /// <summary>
        /// The reverse of ToDto. A stored value that matches no case, such as a number from a newer
        /// file, throws instead of falling back to a default.
        /// </summary>
        public static ArrowStyleType FromDto(this ArrowStyleTypeDto arrowStyleTypeDto)
        {
            switch (arrowStyleTypeDto)
            {
                case ArrowStyleTypeDto.CommonLeft:
                    return ArrowStyleType.CommonLeft;
                case ArrowStyleTypeDto.CommonRight:
                    return ArrowStyleType.CommonRight;
                case ArrowStyleTypeDto.CommonBoth:
                    return ArrowStyleType.CommonBoth;
                case ArrowStyleTypeDto.SolidLeft:
                    return ArrowStyleType.SolidLeft;
                case ArrowStyleTypeDto.SolidRight:
                    return ArrowStyleType.SolidRight;
                case ArrowStyleTypeDto.SolidBoth:
                    return ArrowStyleType.SolidBoth;
                default:
                    throw new System.InvalidCastException("unknown type:" + arrowStyleTypeDto.GetType() + "." + arrowStyleTypeDto);
            } // switch
        }
    }
}
