/*
 * Defines the three icon sizes for a category and converts them one to one to and from
 * IconSizeTypeDto for storage.
 */
using System;

namespace FenviDor.ComponentLibrary
{
    public enum IconSizeType
    {Small, Middle, Large}

    public static class IconSizeTypeExtension
    {
        public static IconSizeTypeDto ToDto(this IconSizeType iconSizeType)
        {
            switch (iconSizeType)
            {
                case IconSizeType.Small:
                    return IconSizeTypeDto.Small;
                case IconSizeType.Middle:
                    return IconSizeTypeDto.Middle;
                case IconSizeType.Large:
                    return IconSizeTypeDto.Large;
                default:
                    // Values outside the three named members, such as an int cast to the enum,
                    // throw InvalidCastException naming the type and value.
                    throw new InvalidCastException("unknown type:" + iconSizeType.GetType() + "." + iconSizeType.ToString());
            }
        }
        public static IconSizeType FromDto(this IconSizeTypeDto iconSizeTypeDto)
        {
            switch (iconSizeTypeDto)
            {
                case IconSizeTypeDto.Small:
                    return IconSizeType.Small;
                case IconSizeTypeDto.Middle:
                    return IconSizeType.Middle;
                case IconSizeTypeDto.Large:
                    return IconSizeType.Large;
                default:
                    // The DTO side follows the same rule: an unlisted value throws instead of
                    // being mapped to a default.
                    throw new InvalidCastException("unknown type:" + iconSizeTypeDto.GetType() + "." + iconSizeTypeDto.ToString());
            }
        }
    }
}
