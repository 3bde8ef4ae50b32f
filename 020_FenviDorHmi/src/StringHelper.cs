using System.Globalization;
using System.Text.RegularExpressions;

namespace FenviDor
{
    /// <summary>
    /// Small string checks and the split of an array tag name such as "Motor[3]".
    /// </summary>
    public static class StringHelper
    {
        private static readonly Regex ArrayIndexRegex = new Regex(@"^(?<name>.*)\[\s*(?<index>-?\d+)\s*\]$");

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True where the whole text reads as a decimal number, a leading sign and a point allowed (what a value box takes).
        /// </summary>
        public static bool IsNumber(this string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// True for null, an empty string or a string of white space only.
        /// </summary>
        public static bool IsNullOrEmptyOrBlank(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Splits "Name[index]" into its name and index. Text without an index suffix gives false,
        /// the whole text as the name and -1 as the index.
        /// </summary>
        public static bool TryGetArrayIndex(string text, out int index, out string name)
        {
            if (text != null)
            {
                var match = ArrayIndexRegex.Match(text);
                if (match.Success && int.TryParse(match.Groups["index"].Value, out index))
                {
                    name = match.Groups["name"].Value;
                    return true;
                }
            }
            index = -1;
            name = text;
            return false;
        }
    }
}
