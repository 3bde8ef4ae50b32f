namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Resolves the resource tags of a text (such as "${res:Key}") through the program's string parser:
    /// "${res:Key}".Parse().
    /// </summary>
    public static class StringParserExtensions
    {
        public static string Parse(this string text)
        {
            return StringParser.Parse(text);
        }
    }
}
