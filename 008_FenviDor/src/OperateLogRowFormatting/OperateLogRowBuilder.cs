/*
 * Turns one OperateLogTableModel into an OperateLogRow and resolves its title text. BuildRow maps
 * the log type to a code from 0 to 4, then gets the title either from TitleDescribeCollection for
 * the current language or from the TitleDescribeID guid, in both cases through
 * TextProvider.GetTStr. GetTitleText takes an explicit language id instead: with the flag set it
 * returns the collection entry directly, otherwise it walks text library item, first status text
 * and language text, returning an empty string at the first missing step. Services are reached by
 * casting ServiceContext.Services to ServiceContainer.
 */
namespace OperateLogRowFormatting
{
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
    using FenviDor.Hmi.Components.Parts.OperateLogPart;
    using FenviDor.Hmi.TextLibrary;
    using ConfigModels;
    using System;
    
    
    internal static class OperateLogRowBuilder
    {
        internal static object GetDescribeKey(object a)
        {
            return ((ServiceContainer)a).CurrentLanguageId;
        }

        internal static OperateLogTypes GetOperateLogType(object a)
        {
            return ((OperateLogTableModel)a).OperateLogType;
        }

        internal static object GetTextLibraryService(object a)
        {
            return ((ServiceContainer)a).TextLibrary;
        }

        /// <summary>
        /// 日志数据项建造
        /// </summary>
        public static OperateLogRow BuildRow(this object a, bool b, object e)
        {
            OperateLogRow c;
            c = new OperateLogRow();
            // Each case ORs a code into LogType; Operate_Log ORs 0, so LogType keeps the value the
            // new row starts with.
            switch (GetOperateLogType(a))
            {
                case OperateLogTypes.Operate_Log:
                    c.LogType |= 0;
                    break;

                case OperateLogTypes.Error_Log:
                    c.LogType |= 1;
                    break;

                case OperateLogTypes.Warn_Log:
                    c.LogType |= 2;
                    break;

                case OperateLogTypes.User_Operate_Log:
                    c.LogType |= 3;
                    break;

                case OperateLogTypes.Hightlight_Log:
                    c.LogType |= 4;
                    break;

                default:
                    throw new InvalidOperationException("操作类型异常:" + GetOperateLogType(a));
            }
            // With the label flag, the describe entry for CurrentLanguageId is passed to GetTStr;
            // without it, the title is resolved from the table's TitleDescribeID guid.
            c.Title = ((b) ? ((TextProvider)GetTextLibraryService(GetContextServices(e))).GetTStr(DescribeCollectionExtensions.GetDescribe(((OperateLogTableModel)a).TitleDescribeCollection, GetDescribeKey(GetContextServices(e)))) : GetTextByGuid(GetTextLibraryService(GetContextServices(e)), GetTitleDescribeId(a)));
            return c;
        }

        internal static Guid GetTitleDescribeId(object a)
        {
            return ((OperateLogTableModel)a).TitleDescribeID;
        }

        internal static object GetContextServices(object a)
        {
            return ((ServiceContext)a).Services;
        }

        /// <summary>
        /// 描述文本
        /// </summary>
        public static string GetTitleText(this object a, bool b, int e, object g)
        {
            ITextLibraryItem textLibraryItem;
            ITextLibraryStatusItem textLibraryStatusItem;
            ITextLibraryLanguageTextItem textLibraryLanguageTextItem;
            if (b)
            {
                // With the flag set, the collection value is returned as is, without the text
                // library and without the empty-string fallbacks used below.
                return ((OperateLogTableModel)a).TitleDescribeCollection[e];
            }
            textLibraryItem = ((IReadonlyTextLibraryService)GetTextLibraryService(GetContextServices(g))).Items.TryGetValue(GetTitleDescribeId(a));
            if (textLibraryItem == null)
            {
                return string.Empty;
            }
            // Only the first status text is consulted; any further status texts are ignored.
            textLibraryStatusItem = System.Linq.Enumerable.FirstOrDefault(textLibraryItem.StatusTexts);
            if (textLibraryStatusItem == null)
            {
                return string.Empty;
            }
            // The language id e selects the text, so a library entry with no text for that
            // language yields an empty string.
            textLibraryLanguageTextItem = textLibraryStatusItem.LanguageTexts.TryGetValue(e);
            if (textLibraryLanguageTextItem == null)
            {
                return string.Empty;
            }
            return (string)GetLanguageText(textLibraryLanguageTextItem);
        }

        internal static string GetTextByGuid(object a, Guid b)
        {
            return ((TextProvider)a).GetTStr(b);
        }

        internal static object GetLanguageText(object a)
        {
            return ((ITextLibraryLanguageTextItem)a).Text;
        }
    }
}
