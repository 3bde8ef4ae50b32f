/*
 * Converts the image source kind, File, GraphLib or Texture, between the editor enum and its DTO.
 * Each method switches on the member and returns the same-named member on the other side, so the
 * two are inverses for these three kinds. Anything else throws InvalidCastException with the type
 * name and the value.
 */
using System;
using FlxImageSourceType = FenviDor.Hmi.Window.ImageSourceType;
using FlxImageSourceTypeDto = FenviDor.HMI.Window.ImageSourceTypeDto;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// <see cref="ImageSourceType"/>的扩展方法
    /// </summary>
    public static class ImageSourceTypeExtension
    {
        /// <summary>
        /// 将<see cref="FlxImageSourceType"/>转换为<see cref="FlxImageSourceTypeDto"/>
        /// </summary>
        public static FlxImageSourceTypeDto ToDto(this FlxImageSourceType imageSourceType)
        {
            // Every source kind is mapped by name. The aliases distinguish the editor enum
            // from the DTO in the differently cased HMI namespace.
            switch (imageSourceType)
            {
                // Each source kind keeps its identity, so a file image is never recorded as a
                // library or texture image.
                case FlxImageSourceType.File:
                {
                    return FlxImageSourceTypeDto.File;
                }

                case FlxImageSourceType.GraphLib:
                {
                    return FlxImageSourceTypeDto.GraphLib;
                }

                case FlxImageSourceType.Texture:
                {
                    return FlxImageSourceTypeDto.Texture;
                }

                // An undefined value, such as an integer cast to the enum, reaches this case;
                // GetType prints the full name of the editor enum.
                default:
                {
                    throw new InvalidCastException("unknown type:" + imageSourceType.GetType() + "." + imageSourceType);
                }
            }
        }

        /// <summary>
        /// 将<see cref="FlxImageSourceTypeDto"/>转换为<see cref="FlxImageSourceType"/>
        /// </summary>
        public static FlxImageSourceType FromDto(this FlxImageSourceTypeDto imageSourceTypeDto)
        {
            // Cases follow the order of ToDto; each returns immediately, so the order has no
            // effect.
            switch (imageSourceTypeDto)
            {
                case FlxImageSourceTypeDto.File:
                {
                    return FlxImageSourceType.File;
                }

                case FlxImageSourceTypeDto.GraphLib:
                {
                    return FlxImageSourceType.GraphLib;
                }

                case FlxImageSourceTypeDto.Texture:
                {
                    return FlxImageSourceType.Texture;
                }

                // A DTO value outside the three kinds throws instead of falling back to File.
                default:
                {
                    throw new InvalidCastException("unknown type:" + imageSourceTypeDto.GetType() + "." + imageSourceTypeDto);
                }
            }
        }
    }
}
