/*
 * Converts the file browser's font kind, BitmapFont or VectorFont, between the HMI enum and its
 * DTO enum. Each method returns the same-named member of the other enum, so a round trip returns
 * the input. A value matching neither case throws InvalidCastException.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// 字体类型扩展
    /// </summary>
    public static class FileBrowserFontTypeExtension
    {
        /// <summary>
        /// 字体类型扩展 转化为数据传输层类型
        /// </summary>
        /// <param name="fileBrowserFontType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.FileBrowserPart.FileBrowserFontTypeDto ToDto(this FileBrowserFontType fileBrowserFontType)
        {
            // BitmapFont and VectorFont are matched by name. Nothing else is accepted, and there
            // is no default font kind.
            switch (fileBrowserFontType)
            {
                case FileBrowserFontType.BitmapFont:
                    return FenviDor.Components.Parts.FileBrowserPart.FileBrowserFontTypeDto.BitmapFont;
                case FileBrowserFontType.VectorFont:
                    return FenviDor.Components.Parts.FileBrowserPart.FileBrowserFontTypeDto.VectorFont;
            }
            // For an undefined value the message ends in its number, after the HMI type name.
            throw new InvalidCastException("unknown type:" + fileBrowserFontType.GetType() + "." + fileBrowserFontType);
        }

        /// <summary>
        /// 数据传输层类型 转化为字体类型扩展
        /// </summary>
        /// <param name="fileBrowserFontTypeDto"></param>
        /// <returns></returns>
        public static FileBrowserFontType FromDto(this FenviDor.Components.Parts.FileBrowserPart.FileBrowserFontTypeDto fileBrowserFontTypeDto)
        {
            // Mirror of ToDto, with the same two cases in the same pairing.
            switch (fileBrowserFontTypeDto)
            {
                case FenviDor.Components.Parts.FileBrowserPart.FileBrowserFontTypeDto.BitmapFont:
                    return FileBrowserFontType.BitmapFont;
                case FenviDor.Components.Parts.FileBrowserPart.FileBrowserFontTypeDto.VectorFont:
                    return FileBrowserFontType.VectorFont;
            }
            // Same failure path for values on the DTO side.
            throw new InvalidCastException("unknown type:" + fileBrowserFontTypeDto.GetType() + "." + fileBrowserFontTypeDto);
        }
    }
}
