using System;

namespace FenviDor.Options
{
    /// <summary>
    /// The user interface language: the one chosen now and the product's default one.
    /// </summary>
    public interface ICultureOptions
    {
        CultureLanguage CurrentLanguage { get; }

        CultureLanguage DefaultLanguage { get; }

        /// <summary>
        /// True when the current language is the default one.
        /// </summary>
        bool IsDefaultLanguage { get; }

        /// <summary>
        /// Raised after the current language is changed.
        /// </summary>
        event EventHandler LanguageChanged;
    }

    /// <summary>
    /// A user interface language: its code (for example "zh" or "en") and its display name.
    /// </summary>
    public class CultureLanguage
    {
        public CultureLanguage(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; }

        public string Name { get; }
    }
}
