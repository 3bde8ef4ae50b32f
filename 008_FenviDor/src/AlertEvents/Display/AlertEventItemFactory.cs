/*
 * Builds a list-item record for one alert and event display item: the item's type picks a value
 * that is OR-ed into the record's flag, and text is attached only on request. The text comes from
 * the text library service reached through the build context's service container. It is looked up
 * either by the item's title description id or from its keyed title dictionary, in a
 * language-dependent or language-independent form. The small internal helpers take object
 * parameters and cast them, so passing the wrong type fails with InvalidCastException where it is
 * used.
 */
using System;
using BuildContexts;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using LocalizationTables;
using MirrorText;
using TextBuilding;
using TextLibrary;

namespace AlertEvents.Display
{
    internal static class AlertEventItemFactory
    {
        public static ListItmInf BuildListItem(this object obj, object buildContext, bool includeText,
            bool useTitleDescription, bool independentText)
        {
            var listItem = new ListItmInf();
            // Each listed type maps to one fixed value; RowNo ORs in 0 and so leaves the flag
            // unchanged. Any other type falls to default and throws, with the type's name appended
            // to the message prefix.
            switch (GetAlertAndEventType(obj))
            {
                case AlertAndEventTypes.EventOccurDate:
                    listItem._flag |= 1;
                    break;
                case AlertAndEventTypes.RowNo:
                    listItem._flag |= 0;
                    break;
                case AlertAndEventTypes.EventOccurTime:
                    listItem._flag |= 2;
                    break;
                case AlertAndEventTypes.ConfirmTime:
                    listItem._flag |= 4;
                    break;
                case AlertAndEventTypes.ConfirmDate:
                    listItem._flag |= 3;
                    break;
                case AlertAndEventTypes.RestoreDate:
                    listItem._flag |= 5;
                    break;
                case AlertAndEventTypes.EventNo:
                    listItem._flag |= 7;
                    break;
                case AlertAndEventTypes.RestoreTime:
                    listItem._flag |= 6;
                    break;
                case AlertAndEventTypes.EventLevel:
                    listItem._flag |= 9;
                    break;
                case AlertAndEventTypes.EventGroup:
                    listItem._flag |= 8;
                    break;
                case AlertAndEventTypes.TriggerStatus:
                    listItem._flag |= 10;
                    break;
                case AlertAndEventTypes.ConfirmStatus:
                    listItem._flag |= 11;
                    break;
                case AlertAndEventTypes.EventOccurCount:
                    listItem._flag |= 12;
                    break;
                case AlertAndEventTypes.EventContent:
                    listItem._flag |= 13;
                    break;
                case AlertAndEventTypes.ContinuedTime:
                    listItem._flag |= 14;
                    break;
                case AlertAndEventTypes.EventIndex:
                    listItem._flag |= 15;
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatStrings("报警与事件显示项目异常:", GetAlertAndEventType(obj).ToString()));
            }

            // Without text only the flag is set, and buildContext is never read on this path.
            if (!includeText)
            {
                return listItem;
            }

            // The two switches give four text paths: dependent text from the dictionary or by id,
            // and independent text by id or from a library item built here.
            if (!independentText)
            {
                if (useTitleDescription)
                {
                    // Builds a localization item from the TitleDescription dictionary, using the
                    // container's TextLibraryContext and LanguageService results, then resolves it
                    // to a TStr.
                    listItem._str = ((ITextLibraryAccess)GetTextLibrary(GetServices(buildContext))).GetTStr(
                        LocalizationTableBuilder.ToTextLibItem(((AlertAndEventItemModel)obj).TitleDescription,
                            GetLanguageId(GetServices(buildContext)), GetDefaultLanguageId(GetServices(buildContext))));
                }
                else
                {
                    listItem._str = (TStr)GetTitleString(GetTextLibrary(GetServices(buildContext)), GetTitleDescriptionId(obj));
                }
            }
            else if (!useTitleDescription)
            {
                // Asks for the language-independent string of the title description id, passing 0
                // and false as the extra arguments.
                listItem._str = ((ITextLibraryAccess)GetTextLibrary(GetServices(buildContext)))
                    .GetLanguageIndependentTStr(GetTitleDescriptionId(obj), 0, (IBuildContext)buildContext,
                        false);
            }
            else
            {
                // The TextLibraryContext result is passed where CreateTitleLibItem expects a
                // mirror-character map.
                listItem._str = ((ITextLibraryAccess)GetTextLibrary(GetServices(buildContext)))
                    .GetTStr((TxtLibItm)BuildTitleLibItem(obj, GetLanguageId(GetServices(buildContext))));
            }

            return listItem;
        }

        /// <summary>
        /// Builds a text library item whose language table holds the title stored under key 1,
        /// added once for each dictionary entry. For example, keys 1 and 2 give two identical
        /// entries built from key 1's text, and a dictionary without key 1 gives an empty table.
        /// </summary>
        private static TxtLibItm CreateTitleLibItem(this object obj, object mirrorCharMap)
        {
            var titleLibItem = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };

            string title;
            if (((AlertAndEventItemModel)obj).TitleDescription.ContainsKey(1))
            {
                title = ((AlertAndEventItemModel)obj).TitleDescription[1];
            }
            else
            {
                title = null;
            }

            if (title != null)
            {
                for (var index = 0;
                    index < ((AlertAndEventItemModel)obj).TitleDescription.Count;
                    index++)
                {
                    titleLibItem._lang.References.Add(
                        TextStructBuilder.ToLangStr(title, (MirrorCharMap)mirrorCharMap));
                }
            }

            return titleLibItem;
        }
        internal static AlertAndEventTypes GetAlertAndEventType(object a)
        {
            return ((AlertAndEventItemModel)a).AlertAndEventType;
        }
        /// <summary>
        /// Both arguments are cast to string; string.Concat joins a null part as empty.
        /// </summary>
        internal static object ConcatStrings(object a, object b)
        {
            return string.Concat((string)a, (string)b);
        }
        /// <summary>
        /// Returns the Services of an IBuildContext; the helpers below cast it to
        /// HmiServiceContainer.
        /// </summary>
        internal static object GetServices(object a)
        {
            return ((IBuildContext)a).Services;
        }
        internal static object GetTextLibrary(object a)
        {
            return ((HmiServiceContainer)a).TextLibraryService();
        }
        internal static Guid GetTitleDescriptionId(object a)
        {
            return ((AlertAndEventItemModel)a).TitleDescriptionId;
        }
        internal static object GetTitleString(object a, Guid b)
        {
            return ((ITextLibraryAccess)a).GetTStr(b);
        }
        internal static object GetLanguageId(object a)
        {
            return ((HmiServiceContainer)a).TextLibraryContext();
        }
        internal static object GetDefaultLanguageId(object a)
        {
            return ((HmiServiceContainer)a).LanguageService();
        }
        internal static object BuildTitleLibItem(object a, object b)
        {
            return CreateTitleLibItem(a, b);
        }
    }
}
