/*
 * Maps an operate-log table model to a ListItmInf and resolves the item's title text for a given
 * language. BuildListItem stores a numeric code for the operation type in _flag. It then attaches
 * a TStr title, taken either from the model's per-language description collection or from the text
 * library entry named by the model's title ID. GetLocalizedText uses the same two sources to
 * return plain text for one language number, and returns an empty string wherever a lookup finds
 * nothing. The helpers each cast one object argument to the model, build context or service
 * container and read one member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
using FenviDor.Hmi.TextLibrary;
using TextLibraries;
using u1FLD1kVVoibeGSWTtM;

namespace OperateLogTableItems
{
    internal static class OperateLogTableMapper
    {
        /// <summary>
        /// useDescribeCollection picks the title source. True sends TitleDescribeCollection through
        /// LocalizationKeys together with two more services and then asks the text library for a
        /// TStr. False asks the library for the TStr of TitleDescribeID directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListItmInf BuildListItem(this object tableModel, bool useDescribeCollection, object buildContext)
        {
            ListItmInf result = new ListItmInf();
            OperateLogTypes operateLogType = GetOperateLogType(tableModel);
            // The codes do not follow the case order. KeySwackOn gives 6, WriteValue 7,
            // ExceptionCommunity 8 and ExceptionAlarm 9, while ExceptionConnection jumps to 15,
            // leaving 11 to 14 unused. A new enum value needs its own case, or the default throws.
            switch (operateLogType)
            {
            case OperateLogTypes.WriteWord:
                // WriteWord ORs 0, so it adds no bits and _flag keeps its starting value.
                result._flag |= 0u;
                break;
            case OperateLogTypes.SetPassword:
                result._flag |= 1u;
                break;
            case OperateLogTypes.LabelOpen:
                result._flag |= 2u;
                break;
            case OperateLogTypes.SetAlarm:
                result._flag |= 3u;
                break;
            case OperateLogTypes.KeySwackOff:
                result._flag |= 4u;
                break;
            case OperateLogTypes.ExceptionConnection:
                result._flag |= 15u;
                break;
            case OperateLogTypes.WriteApi:
                result._flag |= 5u;
                break;
            case OperateLogTypes.WriteValue:
                result._flag |= 7u;
                break;
            case OperateLogTypes.ExceptionAlarm:
                result._flag |= 9u;
                break;
            case OperateLogTypes.KeySwackOn:
                result._flag |= 6u;
                break;
            case OperateLogTypes.ExceptionCommunity:
                result._flag |= 8u;
                break;
            case OperateLogTypes.PopOpen:
                result._flag |= 10u;
                break;
            default:
                // An unhandled type fails the build with a message made from a fixed prefix and
                // the type's name, rather than yielding an item without a code.
                throw new InvalidOperationException((string)ConcatMessage("操作类型异常:", operateLogType.ToString()));
            }
            // Both branches call GetServices repeatedly on the same build context; only the first
            // branch also needs the two key services.
            result._str = (TStr)(useDescribeCollection
                ? ((TextLibrary2)GetTextLibraryService(GetServices(buildContext))).GetTStr(LocalizationKeys.G6O1YBfT4U(((OperateLogTableModel)tableModel).TitleDescribeCollection, GetFirstTStrKey(GetServices(buildContext)), GetSecondTStrKey(GetServices(buildContext))))
                : GetTitleTStr(GetTextLibraryService(GetServices(buildContext)), GetTitleDescribeId(tableModel)));
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalizedText(this object tableModel, bool languageOnMode, int languageSN, object buildContext)
        {
            if (languageOnMode)
            {
                // FirstOrDefault on key/value pairs returns a default pair whose Value is null
                // when no key equals languageSN. The null check turns that into an empty string.
                // For example, languageSN 2 against keys 0 and 1 returns "".
                KeyValuePair<int, string> keyValuePair = ((OperateLogTableModel)tableModel).TitleDescribeCollection.FirstOrDefault(t => t.Key == languageSN);
                string text = keyValuePair.Value;
                if (text != null)
                {
                    return text;
                }
                return string.Empty;
            }
            // The library path has three lookups: the item by TitleDescribeID, that item's first
            // status text, then that status's text for languageSN. Each result is null-checked,
            // and a miss at any step returns an empty string, so this method never returns null.
            ITextLibraryItem textLibraryItem = ((IReadonlyTextLibraryService)GetTextLibraryService(GetServices(buildContext))).Items.TryGetValue(GetTitleDescribeId(tableModel));
            if (textLibraryItem == null)
            {
                return string.Empty;
            }
            // Only the first status text is consulted; texts stored under later statuses are
            // ignored.
            ITextLibraryStatusItem languageAddressItem = textLibraryItem.StatusTexts.FirstOrDefault();
            if (languageAddressItem == null)
            {
                return string.Empty;
            }
            ITextLibraryLanguageTextItem textLibraryLanguageTextItem = languageAddressItem.LanguageTexts.TryGetValue(languageSN);
            if (textLibraryLanguageTextItem == null)
            {
                return string.Empty;
            }
            // The Text of the matched language entry is returned without further processing.
            return (string)GetLanguageText(textLibraryLanguageTextItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static OperateLogTypes GetOperateLogType(object model)
        {
            return ((OperateLogTableModel)model).OperateLogType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatMessage(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextLibraryService(object services)
        {
            return ((StudioServiceContainer)services).GetTextLibService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetTitleDescribeId(object operateLogTableModel)
        {
            return ((OperateLogTableModel)operateLogTableModel).TitleDescribeID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTitleTStr(object textLibrary, Guid titleDescribeID)
        {
            return ((TextLibrary2)textLibrary).GetTStr(titleDescribeID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirstTStrKey(object services)
        {
            return ((StudioServiceContainer)services).GetTextLibraryData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondTStrKey(object services)
        {
            return ((StudioServiceContainer)services).GetLanguageServiceInstance();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageText(object item)
        {
            return ((ITextLibraryLanguageTextItem)item).Text;
        }
    }
}
