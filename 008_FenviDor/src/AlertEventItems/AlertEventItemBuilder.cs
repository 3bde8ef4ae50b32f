/*
 * Turns an alert-and-event item model into a list entry. It ORs a type code into the entry's flag
 * field and, when asked, resolves a title string through the text library taken from the build
 * context's services. The public extension method does the mapping and picks one of four title
 * paths from two booleans. Each other method is a one-line helper that casts its object arguments
 * to a concrete model, context or service type, so a wrong argument type throws
 * InvalidCastException.
 */
using System;
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using TextBuild;
using TextLibraries;

namespace AlertEventItems
{
    static class AlertEventItemBuilder
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ListItmInf BuildListItem(this object item, object buildContext, bool withTitle, bool fromDescription, bool languageIndependent)
        {
            // A fresh entry starts with a default flag, so each case ORs its code onto zero; for
            // example, type 2 leaves _flag at 7.
            var i = new ListItmInf();
            AlertAndEventTypes o = GetAlertAndEventType(item);
            // Only types 0–6 and 8–16 are accepted. Type 1 adds no bits, and 7 or any other value
            // falls to the default and throws with the type name appended to a fixed prefix.
            switch ((int)o)
            {
                case 0: i._flag |= 15; break;
                case 1: break;
                case 2: i._flag |= 7; break;
                case 3: i._flag |= 8; break;
                case 4: i._flag |= 9; break;
                case 5: i._flag |= 1; break;
                case 6: i._flag |= 2; break;
                case 8: i._flag |= 12; break;
                case 9: i._flag |= 13; break;
                case 10: i._flag |= 10; break;
                case 11: i._flag |= 11; break;
                case 12: i._flag |= 5; break;
                case 13: i._flag |= 6; break;
                case 14: i._flag |= 3; break;
                case 15: i._flag |= 4; break;
                case 16: i._flag |= 14; break;
                default:
                    throw new InvalidOperationException((string)ConcatStrings("报警与事件显示项目异常:", o.ToString()));
            }
            // Without a title, the entry returns with only its flag set and _str untouched, and no
            // services are read.
            if (!withTitle) return i;

            object services = GetServices(buildContext);
            object text;
            // Language-dependent lookups use either the localized description text or the stored
            // description id. Language-independent ones use either the id with fixed arguments 0
            // and false, or a table built from the description.
            if (!languageIndependent)
            {
                text = fromDescription
                    ? ((TextLibrary2)GetTextLibrary(services)).GetTStr(LocalizationKeys.GetLocalizedText(((AlertAndEventItemModel)item).TitleDescription, GetCurrentLanguage(services), GetDefaultLanguage(services)))
                    : GetTitleText(GetTextLibrary(services), GetTitleDescriptionId(item));
            }
            else if (!fromDescription)
            {
                text = ((TextLibrary2)GetTextLibrary(services)).GetLanguageIndependentTStr(GetTitleDescriptionId(item), 0, (BuildContext)buildContext, false);
            }
            else
            {
                // The text-library data returned by GetCurrentLanguage is what BuildTitleTextItem
                // receives and casts as its translator.
                text = ((TextLibrary2)GetTextLibrary(services)).GetTStr((TxtLibItm)GetTitleTable(item, GetCurrentLanguage(services)));
            }
            // Whichever path ran, its result must be a TStr or this cast throws.
            i._str = (TStr)text;
            return i;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static TxtLibItm BuildTitleTextItem(this object item, object translator)
        {
            // The table is created before any check, so a missing title still yields an empty,
            // non-null table.
            var result = new TxtLibItm { _lang = new TLangStrOffsTab() };
            var titleDescription = ((AlertAndEventItemModel)item).TitleDescription;
            // Only the entry under key 1 serves as source text.
            string text = titleDescription.ContainsKey(1) ? titleDescription[1] : null;
            if (text == null) return result;
            // One reference is added per entry in the description, each converted from that same
            // key-1 text; with three entries the table holds three references.
            for (int g = 0; g < GetTitleCount(titleDescription); g++)
                result._lang.References.Add(TextBuildHelper.ToLangString(text, (MirrorTextTranslator)translator));
            return result;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static AlertAndEventTypes GetAlertAndEventType(object a) { return ((AlertAndEventItemModel)a).AlertAndEventType; }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b) { return string.Concat((string)a, (string)b); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a) { return ((BuildContext)a).Services; }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTextLibrary(object a) { return ((StudioServiceContainer)a).GetTextLibService(); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetTitleDescriptionId(object a) { return ((AlertAndEventItemModel)a).TitleDescriptionId; }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTitleText(object a, global::System.Guid b) { return ((TextLibrary2)a).GetTStr(b); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentLanguage(object a) { return ((StudioServiceContainer)a).GetTextLibraryData(); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultLanguage(object a) { return ((StudioServiceContainer)a).GetLanguageServiceInstance(); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTitleTable(object a, object b) { return BuildTitleTextItem(a, b); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetTitleCount(object a) { return ((System.Collections.Generic.Dictionary<int, string>)a).Count; }
    }
}
