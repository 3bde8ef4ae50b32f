/*
 * Turns a localized-text setting into (text, language id) pairs, taking them either straight from
 * the setting's own language list or from the project's text library. In library mode the entry is
 * looked up by its id, its status-0 text is chosen, and one pair is produced for every language
 * configured in the unit. Both arguments arrive as object and are cast to their concrete types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.TextLibrary;

namespace LocalizedTextLibrary
{
    internal static class LocalizedTextExtensions
    {
        /// <summary>
        /// This is an iterator, so nothing runs, not even the null check or the casts, until
        /// enumeration begins.
        /// </summary>
        public static IEnumerable<Tuple<string, int>> EnumerateLocalizedTexts(this object textsData,
            object context)
        {
            LocalizedTextsData info = (LocalizedTextsData) textsData;

            BuildContext buildContext = (BuildContext) context;

            // A null textsData casts to null without error, so the failure shows up here as
            // ArgumentNullException.
            if (info == null)
                throw new ArgumentNullException("info");

            TextUsingType textUsingType = info.UsingType; // 当前文字配置首先根据文字项的类型

            Guid? textId;
            switch (textUsingType)// 判断所使用的文字库的文字类型
            {
                case TextUsingType.Direct:  // 文字直接使用

                    if (info.LocalizedLanguageList == null)
                        yield break; // 当前并没有设置LocalizedLanguageList 因而暂时不用考虑

                    // Direct mode returns the list in its stored order, one pair per entry.
                    foreach (LocalizedLanguageData languageData in info.LocalizedLanguageList)
                        yield return new Tuple<string, int>(languageData.Text, languageData.LanguageId);

                    yield break;

                case TextUsingType.OfflineTextLibrary:  // 当前使用的文本库

                    textId = info.LocalizedTextLibId; // 得到当前所使用的文本库的文本Id

                    break;

                default:
                    throw new InvalidOperationException("设置标题类型异常:" + info.UsingType.ToString());
            }

            // A library setting with no id yields nothing, just as Direct mode does with no list.
            if (textId == null)// 若此时并未设置文本库编号，则并不会处理
                yield break;

            ITextLibraryItem item = buildContext.Services.ProjectStore.Items.TryGetValue(textId.GetValueOrDefault()); // Item structure

            if (item == null)
                throw new InvalidOperationException("找不到编码为：" + info.LocalizedTextLibId + "的文本库条目。");

            // SingleOrDefault throws if more than one status text has StatusId 0.
            ITextLibraryStatusItem itemToBeUsed =
                item.StatusTexts.SingleOrDefault(t => t.StatusId == 0); // 获取到当前的文字条目

            if (itemToBeUsed == null)
                throw new InvalidOperationException("文本库方式异常");

            // Languages are sorted by Id, so library mode always returns them in ascending id
            // order.
            foreach (var configItem in buildContext.Services.UnitStore.Languages
                .OrderBy(t => t.Id)
                )
            {
                ITextLibraryLanguageTextItem languageToUse =
                    itemToBeUsed.LanguageTexts.TryGetValue(configItem.Id);
                // A language with no library text still produces a pair (empty text, id 0), so the
                // count always equals the configured language count.
                yield return languageToUse != null
                    ? new Tuple<string, int>(languageToUse.Text, languageToUse.LanguageId)
                    : new Tuple<string, int>(string.Empty, 0);
            }
        }
    }
}
