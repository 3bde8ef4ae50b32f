using FenviDor.Services.Fs;

namespace FenviDor
{
    /// <summary>
    /// Resolves the resource tags of a text through the program's string parser and fills in its
    /// arguments: "${res:Key}".Translate(first, second).
    /// </summary>
    public static class StringTranslateExtensions
    {
        public static string Translate(this string text, params object[] args)
        {
            return args == null || args.Length == 0 ? StringParser.Parse(text) : StringParser.Format(text, args);
        }
    }
}
