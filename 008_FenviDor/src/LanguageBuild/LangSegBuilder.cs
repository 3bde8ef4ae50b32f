/*
 * Builds the language segment from the language defaults: the count of configured languages and
 * the default language ID, each narrowed to ushort.
 */
using System;
using System.Linq;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using LanguageConfiguration;
namespace LanguageBuild
{
    internal class LangSegBuilder
    {
        [Torvoto.Annotations.NotNull]
        public LangSeg Build([Torvoto.Annotations.NotNull] ILanguageDefaults languageConfigService)
        {
            if (languageConfigService == null)
            {
                throw new ArgumentNullException(nameof(languageConfigService));
            }
            // Convert.ToUInt16 throws OverflowException when the count or ID falls outside 0 to
            // 65535.
            return new LangSeg()
            {
                _nLangs = Convert.ToUInt16(languageConfigService.Languages.Count),
                _iLang = Convert.ToUInt16(languageConfigService.DefaultLanguageId),
            };
        }
    }
}
