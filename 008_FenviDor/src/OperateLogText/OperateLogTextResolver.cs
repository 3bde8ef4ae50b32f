/*
 * Builds the data for one column of an operate-log table. BuildOperateLogItem makes a ListItmInf
 * whose _flag holds a fixed code for the column type and whose _str holds the text-library result
 * for the column title. ResolveOperateLogText returns that title as plain text in one language. In
 * both methods, useLanguageText chooses the title source: the model's per-language
 * TitleDescribeCollection when true, or the text-library entry named by TitleDescribeID when
 * false. An unknown column type throws, while a missing title in ResolveOperateLogText resolves to
 * an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BuildContexts;
using BuildServices;
using LocalizationTables;
using TextLibrary;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
using FenviDor.Hmi.TextLibrary;

namespace OperateLogText
{
    internal static class OperateLogTextResolver
    {
        /// <summary>
        /// 操作日志显示列表项目对应的列表项目。
        /// </summary>
        /// <param name="model">操作日志显示列表对应的列表项目模型。</param>
        /// <param name="useLanguageText">是否启用语言文件。</param>
        /// <param name="context">构建上下文。</param>
        /// <returns>操作日志显示列表的列表项目。</returns>
        public static ListItmInf BuildOperateLogItem(this OperateLogTableModel model, bool useLanguageText, IBuildContext context)
        {
            ListItmInf structOfListItem = new ListItmInf();

            // The codes do not follow the order of the enum: for example RowNo is 15 and Action
            // is 7, so keep each case tied to its own value and do not renumber them.
            switch (model.OperateLogType)
            {
                case OperateLogTypes.SequenceId:
                    // The flag of a new ListItmInf is 0, so SequenceId stays 0 and each other case
                    // leaves exactly its own code.
                    structOfListItem._flag |= 0u;
                    break;
                case OperateLogTypes.Date:
                    structOfListItem._flag |= 1u;
                    break;
                case OperateLogTypes.Time:
                    structOfListItem._flag |= 2u;
                    break;
                case OperateLogTypes.UserName:
                    structOfListItem._flag |= 3u;
                    break;
                case OperateLogTypes.OperLog:
                    structOfListItem._flag |= 4u;
                    break;
                case OperateLogTypes.RowNo:
                    structOfListItem._flag |= 15u;
                    break;
                case OperateLogTypes.WindowNo:
                    structOfListItem._flag |= 5u;
                    break;
                case OperateLogTypes.Action:
                    structOfListItem._flag |= 7u;
                    break;
                case OperateLogTypes.Information:
                    structOfListItem._flag |= 9u;
                    break;
                case OperateLogTypes.ControlName:
                    structOfListItem._flag |= 6u;
                    break;
                case OperateLogTypes.Address:
                    structOfListItem._flag |= 8u;
                    break;
                case OperateLogTypes.WindowName:
                    structOfListItem._flag |= 10u;
                    break;
                default:
                    // An unknown column type throws before any text-library service is fetched, so
                    // no half-filled item is returned.
                    throw new InvalidOperationException("操作类型异常:" + model.OperateLogType.ToString());
            }

            HmiServiceContainer services = context.Services;
            ITextLibraryAccess textLibrary = services.TextLibraryService();

            // With language text on, TitleDescribeCollection is first turned into a text-library
            // item through LocalizationTableBuilder, using the text-library context and the
            // language service, and GetTStr is applied to that item. With it off, GetTStr takes
            // TitleDescribeID directly; either way _str is what GetTStr returns.
            structOfListItem._str = useLanguageText ? textLibrary.GetTStr(LocalizationTableBuilder.ToTextLibItem(model.TitleDescribeCollection, services.TextLibraryContext(), services.LanguageService())) :
                textLibrary.GetTStr(model.TitleDescribeID);
            return structOfListItem;
        }

        /// <summary>
        /// 获取操作日志显示列表标题在指定语言下的具体文字。
        /// </summary>
        /// <param name="model">操作日志显示列表对应的列表项目模型。</param>
        /// <param name="useLanguageText">是否启用语言文件。</param>
        /// <param name="languageSN">语言编号。</param>
        /// <param name="context">构建上下文。</param>
        /// <returns>标题对应的具体文字。</returns>
        public static string ResolveOperateLogText(this OperateLogTableModel model, bool useLanguageText, int languageSN, IBuildContext context)
        {
            if (useLanguageText == true)
            {
                // When no entry has Key equal to languageSN, FirstOrDefault gives a default pair
                // whose Value is null. For example, with titles for languages 0 and 1, asking for
                // 2 yields that default pair.
                KeyValuePair<int, string> pair = model.TitleDescribeCollection.FirstOrDefault(t => t.Key == languageSN);

                // A null Value covers both a missing language and an entry stored with null text,
                // and both give an empty string.
                if (pair.Value == null)
                {
                    return string.Empty;
                }

                return pair.Value;
            }
            else
            {
                // The cast requires the object returned by TextLibraryService to implement
                // IReadonlyTextLibraryService; if it does not, an InvalidCastException is thrown.
                var textLibrary = (IReadonlyTextLibraryService)context.Services.TextLibraryService();
                var item = textLibrary.Items.TryGetValue(model.TitleDescribeID);
                // A null result for TitleDescribeID falls through to the empty string below.
                if (item != null)
                {
                    // Only the first status text of the item is read, and an item with no status
                    // texts yields an empty string.
                    var statusItem = item.StatusTexts.FirstOrDefault();
                    if (statusItem != null)
                    {
                        // The text is taken for languageSN alone, with no fallback to another
                        // language.
                        var text = statusItem.LanguageTexts.TryGetValue(languageSN);
                        if (text != null)
                        {
                            return text.Text;
                        }
                    }
                }

                // Every miss in the text-library branch ends here: no item, no status text, or no
                // text for the language.
                return string.Empty;
            }
        }
    }
}
