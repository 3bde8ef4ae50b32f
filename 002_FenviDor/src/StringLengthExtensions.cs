namespace FenviDor
{
    /// <summary>
    /// Lengths of names as they are limited and shown: a character beyond ASCII (a Chinese character)
    /// takes two units, as it takes two columns; "组件A".SubStringLength() is 5.
    /// </summary>
    public static class StringLengthExtensions
    {
        public static int SubStringLength(this string text)
        {
            var length = 0;
            foreach (var c in text ?? string.Empty)
                length += c > 0x7F ? 2 : 1;
            return length;
        }

        /// <summary>
        /// The longest start of the text that takes no more than the given units.
        /// </summary>
        public static string SubString(this string text, int maxLength)
        {
            var length = 0;
            for (var i = 0; i < (text ?? string.Empty).Length; i++)
            {
                length += text[i] > 0x7F ? 2 : 1;
                if (length > maxLength)
                    return text.Substring(0, i);
            }
            return text;
        }
    }
}
