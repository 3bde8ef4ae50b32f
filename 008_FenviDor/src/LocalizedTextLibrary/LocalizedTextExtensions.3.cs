/*
 * Turns a localized text setting into (text, language id) pairs. It either looks up a text library
 * entry and walks the configured languages, or returns the setting's own per-language list.
 */
namespace LocalizedTextLibrary
{
    using FenviDor.Hmi.Components.Text;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ServiceHost;
    using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
    internal static class LocalizedTextExtensions
    {
        /// <summary>
        /// Runs lazily as an iterator, so the null check and every exception below surface on the
        /// first MoveNext, not when the method is called.
        /// </summary>
        public static IEnumerable<Tuple<string, int>> LocalizedTextPairs(this LocalizedTextsData info, BuildContext buildContext)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            switch (info.UsingType)
            {
                case TextUsingType.Language:
                    var textLibraryItem = buildContext.Services.R5hVqaEVgn.Items.TryGetValue(info
                        .LocalizedTextLibId ?? Guid.Empty);
                    if (textLibraryItem == null)
                        throw new InvalidOperationException("找不到编码为：" +
                                                            info.LocalizedTextLibId + "的文本库条目。");

                    // SingleOrDefault also throws if the entry holds more than one status text
                    // with id 0.
                    var statusItem = textLibraryItem.StatusTexts.SingleOrDefault(t => t.StatusId == 0);
                    if (statusItem == null)
                        throw new InvalidOperationException("文本库方式异常");

                    var languageConfigService = buildContext.Services.X8mVCiZ6hi;
                    // Ascending id order fixes the output order; one pair is produced for each
                    // configured language.
                    var configItems = languageConfigService.Languages.OrderBy(t => t.Id);

                    foreach (var configItem in configItems)
                    {
                        var item = statusItem.LanguageTexts.TryGetValue(configItem.Id);
                        // A language without text yields an empty string with id 0, keeping the
                        // count equal to the language count.
                        if (item != null)
                            yield return new Tuple<string, int>(item.Text, item.LanguageId);
                        else
                            yield return new Tuple<string, int>(string.Empty, 0);
                    }
                    break;
                case TextUsingType.Multilingual:
                    // A null list ends the sequence empty instead of failing.
                    if (info.LocalizedLanguageList == null)
                        yield break;

                    foreach (var localizedLanguageData in info.LocalizedLanguageList)
                        yield return new Tuple<string, int>(localizedLanguageData.Text,
                            localizedLanguageData.LanguageId);
                    break;
                default:
                    throw new InvalidOperationException("设置标题类型异常:" + info.UsingType);
            }
        }
    }
}
