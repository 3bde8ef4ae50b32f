/*
 * Turns a font alignment into a new TxtPrm whose _flag carries the matching alignment bits, or
 * returns TxtPrm's own default parameters.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Font;

namespace TextLayout
{
    internal static class TextParamExtensions
    {
        public static TxtPrm ToTextParams(this object source, FontAlignment alignment)
        {
            TxtPrm text = new TxtPrm();
            // Left ORs in zero, so it keeps the _flag a new TxtPrm starts with; any alignment
            // outside these three cases leaves it unchanged too.
            switch (alignment)
            {
                case FontAlignment.Left:
                    text._flag |= 0u;
                    break;
                case FontAlignment.Center:
                    text._flag |= 0x100u;
                    break;
                case FontAlignment.Right:
                    text._flag |= 0x200u;
                    break;
            }

            return text;
        }

        public static TxtPrm CreateDefaultTextParams()
        {
            return TxtPrm.Default();
        }
    }
}
