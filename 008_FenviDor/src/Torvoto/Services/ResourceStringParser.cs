namespace Torvoto.Services
{
    /// <summary>
    ///     The <see cref="IStringParser"/> the program registers: the resource tags are expanded by the IDE's string parser.
    /// </summary>
    public class ResourceStringParser : IStringParser
    {
        public string Parse(string text)
        {
            return ICSharpCode.Core.StringParser.Parse(text);
        }
    }
}
