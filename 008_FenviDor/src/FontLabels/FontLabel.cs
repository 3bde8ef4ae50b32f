/*
 * Holds a font and a text string together as an immutable pair. The constructor rejects a null
 * font but accepts any text, including null, and the private setters leave no way to change either
 * value afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Hmi.Font;

namespace FontLabels
{
    internal class FontLabel
    {
        private IReadonlyFont font;
        private string text;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FontLabel(IReadonlyFont font, string text)
        {
            // Text is stored only after the font check passes, so a null font throws before any
            // field is set.
            if (font != null)
            {
                Text = text;
            }
            else
            {
                throw new ArgumentNullException("font");
            }

            Font = font;
        }

        public IReadonlyFont Font
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return font;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                font = value;
            }
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                text = value;
            }
        }
    }
}
