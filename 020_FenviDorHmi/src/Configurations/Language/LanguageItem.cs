using System.Globalization;

namespace FenviDor.Hmi.Configurations.Language
{
    /// <summary>
    /// A language offered for selection, by id and culture.
    /// </summary>
    public class LanguageItem : ISelectedLanguageItem
    {
        public LanguageItem(int id, CultureInfo culture)
        {
            Id = id;
            Culture = culture;
        }

        public int Id { get; }

        public CultureInfo Culture { get; }
    }
}
