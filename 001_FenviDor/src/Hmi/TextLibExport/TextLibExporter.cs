/*
 * Turns the source project's text objects into a text library DTO, which the base exporter saves
 * to the text library file. CreateDto validates the HMI info, its extension info and the text
 * object list, then builds one item per text object. CreateTextStatusInfos fills each item with
 * its states, giving one text per configured library language.
 */
using Hmi.DtoExport;
using Fd2000Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.HMI;
using Torvoto.Helper;
using FenviDor.Hmi;
using Torvoto.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Hmi.TextLibExport
{
    class TextLibExporter : DtoExporter<TextLibConfigInfoDto>
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override TextLibConfigInfoDto CreateDto(HmiProjectConverter context)
        {
            #region 参数检查
            // If any of these inputs is missing, the export stops with ArgumentNullException
            // before anything is built.
            if (context.SourceHmi.Info == null)
                throw new ArgumentNullException("hmiInfo");
            var extInfo = context.SourceHmi.Info.ExtInfo;
            if (extInfo == null)
                throw new ArgumentNullException("extInfo");
            var textObjects = context.SourceProject.TextObjects;
            if (textObjects == null)
                throw new ArgumentNullException("textObejects");
            #endregion
            #region 逻辑
            var dto = TextLibConfigInfoDto.Default();
            List<TextItemInfoDto> items;
            string name;
            dto.TextItemInfos = (items=new List<TextItemInfoDto>());
            // Items keep the order of the text objects. A null name throws and aborts the whole
            // export. Every item gets a new Guid, so Ids differ between exports.
            for (int i = 0; i < textObjects.Count; i++)
                if (
                    (name = textObjects[i].Name) != null)
                    items.Add(new TextItemInfoDto()
                    {
                        Id = Guid.NewGuid(),
                        Name = name,
                        PinyinName = Chinese2PinyinHelper.GetPinyin(name),
                        StatusCount = textObjects[i].StateCount,
                        TextStatusInfos = CreateTextStatusInfos(textObjects[i].StateCount, textObjects, i, extInfo)
                    });
                else
                    throw new ArgumentNullException("name");
            #endregion
            #region 执行
            return by(dto);
            #endregion

        }

        /// <summary>
        /// Returns the same DTO unchanged.
        /// </summary>
        private static TextLibConfigInfoDto by(TextLibConfigInfoDto dto)
        {
            return dto;
        }

        #region doing
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<TextStatusInfoDto> CreateTextStatusInfos(int statusCount, IList<LableText> textObjects, int index, HmiExtInfo
            extInfo)
        {
            var statusInfos = new List<TextStatusInfoDto>();
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int status=0;status<statusCount;status++)
                if (textObjects != null)
                {
                    // States must hold at least statusCount entries for this text object.
                    string[] texts = textObjects[index].States[status].Texts.ToArray();
                    var languageTexts = new List<LanguageTextInfoDto>();
                    // Language serial numbers start at 1, while status SN starts at 0. Texts needs
                    // at least TextLibraryLanguage entries, and any extras are dropped. For
                    // example, with 2 languages and texts A, B, C, the state gets SN 1 = A and SN
                    // 2 = B.
                    for (int language = 0; language < extInfo.TextLibraryLanguage; language++)
                        languageTexts.Add(new LanguageTextInfoDto()
                        {
                            LanguageSN = (language + 1),
                            LanguageText = texts[language]
                        });
                    statusInfos.Add(new TextStatusInfoDto()
                    {
                        SN = status,
                        LanguageTextInfos = languageTexts
                    });
                }
            return statusInfos;
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetFileName(HmiProjectConverter context)
        {
            // The file name comes only from the context's output directory, through
            // HmiPathManager.
            return HmiPathManager.GetTextLibraryFileName(context.OutputDirectory);
        }
    }



}
