/*
 * Builds per-language display texts for a tag state. For each configured language, in
 * configuration order, it looks up the tag's text whose LanguageSN equals that language's Id. A
 * found text is converted with the conversion options from the build context's services; a missing
 * one becomes an empty-string item. One item is added per configured language.
 */
using System.Linq;
using BuildContexts;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;

namespace LanguageTagMapping
{
    internal static class LanguageTextMapper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TagTextCollection BuildLanguageTexts(
            this object tagState,
            object buildContext
        )
        {
            var tagStateModel = (ITagStateModel)tagState;

            var result = new TagTextCollection
            {
                YnBRPVCJgu = new LanguageTextBucket()
            };

            var languageConfig = (IReadonlyLanguageConfigService)
                ((ServiceContainer)((IBuildContext)buildContext).Services).RPQjiNpB0B;

            // Select runs lazily inside the foreach, and FirstOrDefault keeps only the first
            // matching text. For example, languages with Ids 1 and 2 and texts only for 2 yield
            // null, then the text for 2.
            var tagTexts = languageConfig.Languages.Select(
                (IReadonlyLanguageConfigItem conf) =>
                    tagStateModel.LanguageTextInfos.FirstOrDefault(
                        t => t.LanguageSN == conf.Id
                    )
            );

            foreach (var text in tagTexts)
            {
                var items = ((ActionCollection<LanguageTextItem>)result.YnBRPVCJgu).yQxcCVNkCD();
                LanguageTextItem item;
                // Null means the tag has no text for this language; the empty item keeps the
                // language's position in the output.
                if (text == null)
                {
                    item = new LanguageTextItem
                    {
                        vVSRRn7XV3 = string.Empty
                    };
                }
                else
                {
                    item = TextConverter.Q6dCIvxGwm(
                        text.LanguageText,
                        (ConversionOptions)((ServiceContainer)((IBuildContext)buildContext).Services).oXsjdQee1Z
                    );
                }
                items.Add(item);
            }

            return result;
        }
    }
}
