using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Font
{
    /// <summary>
    /// Groups the texts of the build by font (FontCacheBuilder and the two FontAtlasBuilders group by it):
    /// fonts are equal when the settings their glyph records carry are equal (name, size, italic, bold, underline and
    /// horizontal scaling), so equal settings share one glyph set.
    /// </summary>
    internal class FontEqualityComparer : IEqualityComparer<IReadonlyFont>
    {
        public bool Equals(IReadonlyFont x, IReadonlyFont y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.FontName == y.FontName
                && (ushort)x.FontSize == (ushort)y.FontSize
                && x.IsItalic == y.IsItalic
                && x.IsBold == y.IsBold
                && x.IsUnderline == y.IsUnderline
                && x.HorizontalScalingIsEnabled == y.HorizontalScalingIsEnabled
                && x.HorizontalScaling == y.HorizontalScaling;
        }

        public int GetHashCode(IReadonlyFont font)
        {
            if (font == null)
            {
                return 0;
            }

            return (font.FontName ?? string.Empty).GetHashCode() ^ ((ushort)font.FontSize).GetHashCode();
        }
    }
}
