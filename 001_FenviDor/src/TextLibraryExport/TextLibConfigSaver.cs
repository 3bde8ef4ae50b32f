/*
 * Builds the text-library configuration DTO from the project's text objects and saves it through
 * the base saver, to the path derived from the output directory. BuildDto checks the source info,
 * the extended info and the text object list first. It then turns each text object into an item
 * whose per-state, per-language texts are filled in by BuildStatusInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.HMI;
using FenviDor.Hmi.Transform.Fd2000.Data;
using DtoMapping;
using Fd2000Conversion;

namespace TextLibraryExport
{
    internal class TextLibConfigSaver : DtoFileSaver<TextLibConfigInfoDto>
    {
        protected override TextLibConfigInfoDto BuildDto(HmiProjectConverter context)
        {
            var hmiInfo = context.SourceHmi.Info;
            if (hmiInfo == null)
                throw new ArgumentNullException("hmiInfo");

            var extInfo = hmiInfo.ExtInfo;
            if (extInfo == null)
                throw new ArgumentNullException("extInfo");

            var textObjects = context.EvProject.TextObjects;
            if (textObjects == null)
                throw new ArgumentNullException("textObejects");

            var config = TextLibConfigInfoDto.Default();
            var textItems = new List<TextItemInfoDto>();

            for (var index = 0; index < textObjects.Count; index++)
            {
                var stateCount = textObjects[index].StateCount;
                var name = textObjects[index].Name;
                if (name == null)
                    throw new ArgumentNullException("name");

                var textItem = new TextItemInfoDto();
                // A fresh Guid is drawn for each item, so ids differ between saves of the same
                // project.
                textItem.Id = Guid.NewGuid();
                textItem.Name = name;
                textItem.PinyinName = Chinese2PinyinHelper.GetPinyin(name);
                textItem.StatusCount = stateCount;
                textItem.TextStatusInfos = BuildStatusInfos(stateCount, textObjects, index, extInfo);

                textItems.Add(textItem);
            }

            config.TextItemInfos = textItems;
            return config;
        }

        /// <summary>
        /// Builds one status entry per state. SN stays zero-based while LanguageSN is one-based:
        /// with TextLibraryLanguage 2 and stateCount 3 the result holds SN 0, 1 and 2, each with
        /// LanguageSN 1 and 2.
        /// </summary>
        private static List<TextStatusInfoDto> BuildStatusInfos(int stateCount, IList<LableText> textObjects, int index, HmiExtInfo extInfo)
        {
            var statusInfos = new List<TextStatusInfoDto>();
            for (var state = 0; state < stateCount; state++)
            {
                if (textObjects != null)
                {
                    var texts = textObjects[index].States[state].Texts.ToArray();
                    var languageTexts = new List<LanguageTextInfoDto>();
                    // Only the first TextLibraryLanguage texts of a state are taken. The state
                    // must hold at least that many, or indexing the array throws.
                    for (var language = 0; language < extInfo.TextLibraryLanguage; language++)
                    {
                        languageTexts.Add(new LanguageTextInfoDto
                        {
                            LanguageSN = language + 1,
                            LanguageText = texts[language]
                        });
                    }

                    statusInfos.Add(new TextStatusInfoDto
                    {
                        SN = state,
                        LanguageTextInfos = languageTexts
                    });
                }
            }

            return statusInfos;
        }

        protected override string GetFileName(HmiProjectConverter context)
        {
            return FenviDor.Hmi.HmiPathManager.GetTextLibraryFileName(context.OutputDirectory);
        }
    }
}
