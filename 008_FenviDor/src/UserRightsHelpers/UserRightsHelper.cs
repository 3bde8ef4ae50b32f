/*
 * Converts a user-rights item model into a RightsEntry that holds permission bits and a resolved
 * title, and separately looks up a title for one language. BuildRightsEntry and GetRightsTitle are
 * the public entry points, and the rest are cast-and-read helpers over UserRightsItemModel and the
 * AppServices reached through the context's ServiceContainer. Both entry points read title text
 * from ProjectService. BuildRightsEntry casts it to StringResolver and GetRightsTitle casts it to
 * IReadonlyTextLibraryService, so that service must satisfy both casts.
 */
using System;
using System.Linq;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;

namespace UserRightsHelpers
{
    internal static class UserRightsHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SpfJVmxnwfOZhjQcAeF.RightsEntry BuildRightsEntry(this object item, bool useTitleCollection, object context)
        {
            SpfJVmxnwfOZhjQcAeF.RightsEntry entry = new SpfJVmxnwfOZhjQcAeF.RightsEntry();
            UserRightsTypes rightsType = GetUserRightsType(item);
            // Read is bit 1 and Write is bit 2, so ReadWrite is their union, 3, and None leaves 0.
            switch (rightsType)
            {
                case UserRightsTypes.Write:
                    entry.JYdjXZSXMo |= 2u;
                    break;
                case UserRightsTypes.None:
                    entry.JYdjXZSXMo |= 0u;
                    break;
                case UserRightsTypes.Read:
                    entry.JYdjXZSXMo |= 1u;
                    break;
                case UserRightsTypes.ReadWrite:
                    entry.JYdjXZSXMo |= 3u;
                    break;
                // Any value outside the four named cases, such as an enum cast from an undefined
                // integer, throws. The message is a fixed prefix followed by the value's ToString,
                // which for an undefined value is the number itself.
                default:
                    throw new InvalidOperationException((string)ConcatStrings("用户权限类型异常:", GetUserRightsType(item).ToString()));
            }
            // With the collection, a key is built from TitleDescribeCollection plus the export and
            // profile services and then resolved through GetTStr. Without it, GetTStr is called on
            // the Guid directly.
            entry.dxljtnl9Cy = useTitleCollection
                ? ((GQEeF4KiA9llQdvUb9u.StringResolver)GetTextService(GetServices(context))).GetTStr(pfl0V7muGO88i3jlS1Q.KeyBuilder.Kym3v7QOkW(((FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item.UserRightsItemModel)item).TitleDescribeCollection, GetTitleTexts(GetServices(context)), GetTitleIndex(GetServices(context))))
                : (string)GetTextByGuid(GetTextService(GetServices(context)), GetTitleDescriptionId(item));
            return entry;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetRightsTitle(this object item, bool useTitleCollection, int languageIndex, object context)
        {
            // This path indexes TitleDescribeCollection directly by languageIndex, without the
            // null checks that the text-library path below uses.
            if (useTitleCollection)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item.UserRightsItemModel)item).TitleDescribeCollection[languageIndex];
            }
            // Each lookup step below returns string.Empty on a miss instead of throwing: when the
            // item is missing, when it has no status text, or when there is no text for
            // languageIndex.
            FenviDor.Hmi.TextLibrary.ITextLibraryItem textItem = ((FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)GetTextService(GetServices(context))).Items.TryGetValue(GetTitleDescriptionId(item));
            if (textItem == null)
            {
                return string.Empty;
            }
            // Only the first status text is consulted, and any later status entries are ignored.
            FenviDor.Hmi.TextLibrary.ITextLibraryStatusItem statusItem = textItem.StatusTexts.FirstOrDefault<FenviDor.Hmi.TextLibrary.ITextLibraryStatusItem>();
            if (statusItem == null)
            {
                return string.Empty;
            }
            FenviDor.Hmi.TextLibrary.ITextLibraryLanguageTextItem languageText = statusItem.LanguageTexts.TryGetValue(languageIndex);
            if (languageText == null)
            {
                return string.Empty;
            }
            return (string)GetLanguageText(languageText);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static UserRightsTypes GetUserRightsType(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item.UserRightsItemModel)item).UserRightsType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // string.Concat treats null arguments as empty strings, so a null part does not throw
            // here.
            return string.Concat((string)first, (string)second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object container)
        {
            return ((BuildContexts.ServiceContainer)container).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTextService(object services)
        {
            return ((ServiceHost.AppServices)services).ProjectService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetTitleDescriptionId(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item.UserRightsItemModel)item).TitleDescriptionId;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTextByGuid(object resolver, Guid id)
        {
            return ((GQEeF4KiA9llQdvUb9u.StringResolver)resolver).GetTStr(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTitleTexts(object services)
        {
            return ((ServiceHost.AppServices)services).ExportService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTitleIndex(object services)
        {
            return ((ServiceHost.AppServices)services).ProfileService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLanguageText(object languageText)
        {
            return ((FenviDor.Hmi.TextLibrary.ITextLibraryLanguageTextItem)languageText).Text;
        }
    }
}
