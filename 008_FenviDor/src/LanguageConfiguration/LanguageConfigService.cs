/*
 * Keeps language settings: the constructor fixes the default font name from the font service, and
 * LoadLanguages later sets the default language id and a keyed language collection. Until
 * LoadLanguages runs, Languages is null and DefaultLanguageId is 0.
 */
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Services;

namespace LanguageConfiguration
{
    internal class LanguageConfigService : ConfigBase.ConfigServiceBase, IReadonlyLanguageConfigService
    {
        public void LoadLanguages([NotNull] LanguageConfigModel languageConfig)
        {
            if (languageConfig == null) throw new System.ArgumentNullException(nameof(languageConfig));
            DefaultLanguageId = languageConfig.DefaultLanguageInfoSN;
            // Each call replaces the whole collection, keyed by each item's Id and checked by the
            // language id constraint; a failed lookup reports the id in invariant-culture digits,
            // e.g. "Can not find language of id:3".
            Languages = new KeyBasedCollection<int, IReadonlyLanguageConfigItem>(
                languageConfig.LanguageInfos,
                item => item.Id, IdentifierConstraint.Language.CheckIdArgument,
                i => "Can not find language of id:" + i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public LanguageConfigService([NotNull] IFontFileService fontFileService)
        {
            if (fontFileService == null) throw new System.ArgumentNullException(nameof(fontFileService));
            // Read once here, so later font service changes are not reflected.
            DefaultFontName = fontFileService.DefaultFontFamily.Source;
        }

        public IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem> Languages { get; private set; }
        public int DefaultLanguageId { get; private set; }
        public string DefaultFontName { get; }
    }
}
