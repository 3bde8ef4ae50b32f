/*
 * Builds a FontFormat whose Options gain a bit chosen by text alignment, and offers a default
 * FontFormat through CreateFontFormat.
 */
using FenviDor.Hmi.Font;

namespace FontStyling
{
    internal static class FontFormatMapper
    {
        public static FontFormat ToFontFormat(this object source, FontAlignment textAlign)
        {
            FontFormat _option = new FontFormat();
            // Left adds no bit, Right and Center each add their own bit, and any other alignment
            // leaves Options as constructed.
            switch (textAlign)
            {
                case FontAlignment.Left:
                    _option.Options |= 0u;
                    break;
                case FontAlignment.Right:
                    _option.Options |= 512u;
                    break;
                case FontAlignment.Center:
                    _option.Options |= 256u;
                    break;
            }

            return _option;
        }

        public static FontFormat CreateFontFormat()
        {
            return FontFormat.CreateDefault();
        }
    }
}
