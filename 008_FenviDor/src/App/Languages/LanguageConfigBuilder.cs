/*
 * Fills a new language settings model with the language count and default language id from the
 * service, narrowing both to 16-bit unsigned values.
 */
namespace App.Languages
{
     internal class LanguageConfigBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.NotNull]
        public LanguageSettingsModel Build([Torvoto.Annotations.NotNull] LanguageConfigService languageConfigService)
        {
            if (languageConfigService == null)
                throw new System.ArgumentNullException("languageConfigService");
            var settings = new LanguageSettingsModel();
            // Convert.ToUInt16 throws OverflowException above 65535, so a count of 70000 fails
            // rather than wrapping.
            settings.LanguageCount = System.Convert.ToUInt16(languageConfigService.Languages.Count);
            settings.DefaultLanguageId = System.Convert.ToUInt16(languageConfigService.DefaultLanguageId);
            return settings;
        }
    }
}
