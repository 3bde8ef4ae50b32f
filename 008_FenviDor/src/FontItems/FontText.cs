/*
 * Pairs a read-only font with a string of text, both fixed at construction because the font and
 * text setters are private and only the constructor calls them.
 */
using System;
using System.Runtime.CompilerServices;


namespace FontItems

{
    internal class FontText
    {
        [MethodImpl(MethodImplOptions.NoInlining)]

        public FontText(FenviDor.Hmi.Font.IReadonlyFont font, string text)
        {
            // Only the font is checked, so a null text is accepted and stored as is.
            if (font == null)
            {
                throw new System.ArgumentNullException("font");
            }
            Text = text;
            SetFont(font);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public FenviDor.Hmi.Font.IReadonlyFont GetFont()
        {
            return font;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        private void SetFont(FenviDor.Hmi.Font.IReadonlyFont value)
        {
            font = value;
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

        /// <summary>
        /// Backing field read by GetFont and written once, through SetFont in the constructor.
        /// </summary>
        FenviDor.Hmi.Font.IReadonlyFont font;
        string text;
    }
}
