namespace Torvoto.Services
{
    /// <summary>
    ///     Expands the <c>${res:Key}</c> tags of a text with the localized resources.
    /// </summary>
    public interface IStringParser
    {
        string Parse(string text);
    }
}
