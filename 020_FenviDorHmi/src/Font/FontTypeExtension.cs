/*
 * Converts font kinds between FontType and FontTypeDto in both directions, pairing each of the six
 * kinds with its same-named partner so the mapping never relies on the two enums sharing numeric
 * values. For those six, ToDto and FromDto undo each other.
 */
using System;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Font
{
    public static class FontTypeExtension
    {
        public static FontTypeDto ToDto(this FontType fontType)
        {
            switch (fontType)
            {
                case FontType.Vector:
                    return FontTypeDto.Vector;
                case FontType.Lattice:
                    return FontTypeDto.Lattice;
                case FontType.Graphic:
                    return FontTypeDto.Graphic;
                case FontType.Library:
                    return FontTypeDto.Library;
                case FontType.CodeText:
                    return FontTypeDto.CodeText;
                case FontType.Bold:
                    return FontTypeDto.Bold;
                default:
                    // A value outside the six cases, such as an integer cast to the enum, reaches
                    // here; the message joins the enum's full type name and the value, which
                    // prints as a number when it names no member.
                    throw new InvalidCastException("unknown type:" + fontType.GetType() + "." + fontType);
            }
        }

        /// <summary>
        /// Mirror of ToDto; a kind added to either enum needs a case in both methods, or it lands
        /// in the throwing default.
        /// </summary>
        public static FontType FromDto(this FontTypeDto fontTypeDto)
        {
            switch (fontTypeDto)
            {
                case FontTypeDto.Vector:
                    return FontType.Vector;
                case FontTypeDto.Lattice:
                    return FontType.Lattice;
                case FontTypeDto.Graphic:
                    return FontType.Graphic;
                case FontTypeDto.Library:
                    return FontType.Library;
                case FontTypeDto.CodeText:
                    return FontType.CodeText;
                case FontTypeDto.Bold:
                    return FontType.Bold;
                default:
                    throw new InvalidCastException("unknown type:" + fontTypeDto.GetType() + "." + fontTypeDto);
            }
        }
    }
}
