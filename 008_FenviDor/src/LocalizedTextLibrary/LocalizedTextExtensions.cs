/*
 * Turns a localized-text setting into a sequence of (text, language id) pairs, taken either from a
 * text library entry found through the build context's services or from a list stored on the
 * setting itself. Because this is an iterator, nothing runs until the sequence is enumerated, so
 * the null check and every exception surface then, not at the call.
 */
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using System;
using System.Collections.Generic;
using System.Linq;

using BuildContexts;

using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Configurations.Language;

namespace LocalizedTextLibrary
{
    static class LocalizedTextExtensions
    {
        /// <summary>
        /// info must be a LocalizedTextsData and buildContext an IBuildContext; other types fail
        /// with a cast exception during enumeration.
        /// </summary>
        public static IEnumerable<Tuple<string, int>> GetLocalizedTexts(this object info, object buildContext)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            var usingType = ((LocalizedTextsData)info).UsingType;

            if (usingType == TextUsingType.TextLib)
            {
                Guid? localizedTextId = ((LocalizedTextsData)info).LocalizedTextLibId;

                // A null library id is looked up as Guid.Empty.
                var textLibrary = ((IBuildContext)buildContext).Services.TextLibraryService().Items.TryGetValue(localizedTextId ?? Guid.Empty);
                if (textLibrary == null)
                {
                    throw new InvalidOperationException("找不到编码为：" + localizedTextId.ToString() + "的文本库条目。");
                }

                // Only the status with id 0 is used; more than one such status makes
                // SingleOrDefault throw.
                var textLibraryStatus = textLibrary.StatusTexts.SingleOrDefault(t => t.StatusId == 0);

                if (textLibraryStatus == null)
                {
                    throw new InvalidOperationException("文本库方式异常");
                }

                // Yields one pair per configured language in ascending id order, so positions line
                // up with languages; a language with no text yields an empty string with id 0.
                var languages = (((IBuildContext)buildContext).Services.LanguageService().Languages).OrderBy(t => t.Id);
                foreach (var item in languages)
                {
                    var languageText = textLibraryStatus.LanguageTexts.TryGetValue(item.Id);
                    yield return languageText != null ? new Tuple<string, int>(languageText.Text, languageText.LanguageId) : new Tuple<string, int>(string.Empty, 0);
                }
            }
            else if (usingType == TextUsingType.LocalizedLanguageList)
            {
                // A null list yields an empty sequence rather than failing.
                if (((LocalizedTextsData)info).LocalizedLanguageList != null)
                {
                    foreach (var locLangData in ((LocalizedTextsData)info).LocalizedLanguageList)
                    {
                        yield return new Tuple<string, int>(locLangData.Text, locLangData.LanguageId);
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("设置标题类型异常:" + usingType.ToString());
            }
        }
    }
}
