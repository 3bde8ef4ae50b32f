using System.Globalization;

namespace FenviDor
{
    /// <summary>
    /// Fills the placeholders of a (usually resource-parsed) format text: "${res:Key}".Parse().FormatWith(count).
    /// </summary>
    public static class StringFormatExtensions
    {
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
