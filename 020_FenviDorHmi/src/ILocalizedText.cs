namespace FenviDor.Hmi
{
    /// <summary>
    /// A text in one language, found and replaced by the text search through <see cref="Text"/>.
    /// </summary>
    public interface ILocalizedText
    {
        /// <summary>The language the text is written in.</summary>
        int LanguageId { get; }

        string Text { get; set; }
    }
}
