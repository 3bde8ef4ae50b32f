/*
 * Builds a LangSeg from a language config service by copying its language count and default
 * language id into two 16-bit fields.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;

namespace App.Studio.LanguageSegments
{
    internal class LanguageSegFactory
    {
        [NotNull]
        public LangSeg Build([NotNull] ConfigBase.ConfigServiceBase languageConfigService)
        {
            if (languageConfigService == null)
                throw new ArgumentNullException("languageConfigService");
            // Convert.ToUInt16 throws rather than truncating when a value falls outside 0 to
            // 65535.
            return new LangSeg
            {
                _nLangs = Convert.ToUInt16(languageConfigService.Languages.Count),
                _iLang = Convert.ToUInt16(languageConfigService.DefaultLanguageId)
            };
        }
    }
}
