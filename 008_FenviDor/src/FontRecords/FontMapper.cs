/*
 * Converts an editor font description into a TFont build record. Style, alignment, font kind,
 * orientation, underline, scaling and shadow settings become bits ORed into _flag. Size, spacing,
 * scaling value, shadow offset and colors go into their own fields. The font id comes from the
 * data library service by name and type, and colors are converted using the project model's
 * adjusted color and the build's BGR setting.
 */
using System;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Font;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Presentation;
using BuildContexts;
using BuildServices;

namespace FontRecords
{
    static class FontMapper
    {
        /// <summary>
        /// Extension on object: fontSource must be an IReadonlyFont and typeHolder an IBuildContext,
        /// or the casts throw InvalidCastException.
        /// </summary>
        public static TFont BuildTFont(this object fontSource, object typeHolder)
        {
            IReadonlyFont att = (IReadonlyFont)fontSource;
            HmiServiceContainer services = ((IBuildContext)typeHolder).Services;
            TFont itf = new TFont();
            // Bit 1 marks italic and bit 2 bold; for example, an italic bold centered vector font
            // ends with 1|2|16|256 = 275 before any other bits.
            if (att.IsItalic) itf._flag = itf._flag | 1u;
            if (att.IsBold) itf._flag = itf._flag | 2u;
            // Convert.ToUInt16 throws OverflowException when the size is negative or above 65535,
            // and the same holds for the other unsigned conversions below.
            itf._size = Convert.ToUInt16(att.FontSize);

            // An alignment matching none of the three cases adds no bit, so it reads the same as
            // left.
            switch (att.Alignment)
            {
                case FontAlignment.Left:
                    // Left alignment and lattice fonts add no bits, so a record with neither bit 16 nor 32
                    // set reads as left-aligned, and one without bit 256 as a lattice font.
                    itf._flag = itf._flag | 0u;
                    break;
                case FontAlignment.Center:
                    itf._flag = itf._flag | 16u;
                    break;
                case FontAlignment.Right:
                    itf._flag = itf._flag | 32u;
                    break;
            }

            switch (att.FontType)
            {
                case FontType.Lattice:
                    itf._flag = itf._flag | 0u;
                    break;
                case FontType.Vector:
                    itf._flag = itf._flag | 256u;
                    break;
            }

            // Bit 16384 marks top-to-bottom text; any other orientation leaves it clear.
            if (att.Orientation == FontOrientation.TopToBottom)
            {
                itf._flag = itf._flag | 16384u;
            }

            itf._id = services.DataLibraryService().GetFontId(att.FontName, att.FontType);

            if (att.IsUnderline)
            {
                itf._flag = itf._flag | 4u;
            }

            // Bit 4096 only switches scaling on; _sclVal is written whether or not it is set.
            if (att.HorizontalScalingIsEnabled)
            {
                itf._flag = itf._flag | 4096u;
            }

            itf._sclVal = Convert.ToUInt16(att.HorizontalScaling);

            // Shadow offset and color are stored even when bit 8192 is clear.
            if (att.ShadowEffectIsEnabled)
            {
                itf._flag = itf._flag | 8192u;
            }

            itf._shd.Offset._x = Convert.ToInt16(att.ShadowOffsetX);
            itf._shd.Offset._y = Convert.ToInt16(att.ShadowOffsetY);

            int adjustedColor = services.HmiProjectService().Model.AdjustedColor;
            bool isBuildReady = BuildService.Instance.UseBgrForCurrentModel();
            itf._shd._c = ColorHelper.ToColor(att.ShadowColor, adjustedColor, isBuildReady);

            // Background and pattern both take the font color.
            itf._brh._bk = ColorHelper.ToColor(att.FontColor, adjustedColor, isBuildReady);
            itf._brh._pat = ColorHelper.ToColor(att.FontColor, adjustedColor, isBuildReady);
            itf._brh._flag = 1;

            itf._rowSpace = Convert.ToUInt16(att.LineSpace);
            itf._colSpace = Convert.ToUInt16(att.WordSpace);

            return itf;
        }
    }
}
