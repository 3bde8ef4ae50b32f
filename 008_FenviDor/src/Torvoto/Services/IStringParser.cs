namespace Torvoto.Services
{
    /// <summary>
    ///     Expands the <c>${res:Key}</c> tags of a text with the localized resources.
    /// </summary>
    public interface IStringParser
    {
        string Parse(string text);

        /// <summary>Parses <paramref name="format"/> and fills its <c>{0}</c>... places with <paramref name="args"/>.</summary>
        string Format(string format, params object[] args);
    }
}
