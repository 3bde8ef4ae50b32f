/*
 * Adds a default language id and default font name to the read-only language configuration.
 */
using Localization;
using FenviDor.Hmi.Configurations.Language;

namespace Localization
{
    internal interface ILanguageSettings : IReadonlyLanguageConfigService
    {
        int DefaultLanguageId { get; }
        string DefaultFontName { get; }
    }
}
