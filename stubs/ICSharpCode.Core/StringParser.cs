// Stand-in for the IDE host's ICSharpCode.Core.StringParser: substitutes ${...} tags in a text.
// ${res:Key} comes from ResourceService (a key that no table holds shows as the key itself),
// ${property:Key} from PropertyService; any other tag stays in the text as it is.
using System;
using System.Globalization;
using System.Text;

namespace ICSharpCode.Core
{
    public static class StringParser
    {
        public static string Parse(string input)
        {
            if (string.IsNullOrEmpty(input) || input.IndexOf("${", StringComparison.Ordinal) < 0)
                return input;
            var output = new StringBuilder(input.Length);
            int pos = 0;
            while (pos < input.Length)
            {
                int start = input.IndexOf("${", pos, StringComparison.Ordinal);
                int end = start < 0 ? -1 : input.IndexOf('}', start + 2);
                if (end < 0)
                {
                    output.Append(input, pos, input.Length - pos);
                    break;
                }
                output.Append(input, pos, start - pos);
                string value = GetValue(input.Substring(start + 2, end - start - 2));
                if (value == null)
                    output.Append(input, start, end - start + 1);
                else
                    output.Append(value);
                pos = end + 1;
            }
            return output.ToString();
        }

        /// <summary>Parses the tags, then puts the arguments into the {0}, {1} ... places.</summary>
        public static string Format(string formatString, params object[] formatArguments)
        {
            return string.Format(CultureInfo.CurrentCulture, Parse(formatString), formatArguments);
        }

        static string GetValue(string tag)
        {
            int colon = tag.IndexOf(':');
            if (colon < 0)
                return null;
            string prefix = tag.Substring(0, colon);
            string key = tag.Substring(colon + 1);
            switch (prefix.ToLowerInvariant())
            {
                case "res":
                    return ResourceService.TryGetString(key) ?? key;
                case "property":
                    return PropertyService.Contains(key) ? PropertyService.Get(key) : null;
                default:
                    return null;
            }
        }
    }
}
