/*
 * Turns a user-rights item model into a list-item record and resolves the item's title text.
 * BuildItemInfo puts the item's rights type into the flag and picks a title string. The boolean
 * chooses the source: the item's own TitleDescribeCollection, or a text-library entry found by
 * TitleDescriptionId. GetItemText makes the same choice for one language index and returns plain
 * text. Both cast their object arguments, so callers must pass a UserRightsItemModel and, where it
 * is used, a BuildContext.
 */
using BuildContexts;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.TextLibrary;

using System;
using System.Linq;
using System.Runtime.CompilerServices;



namespace App.UserRights.Rendering {
    internal static class UserRightsItemBuilder {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListItmInf BuildItemInfo(this object a, bool b, object c) {
            var item = (UserRightsItemModel)a;
            var services = ((BuildContext)c).Services;
            var aa = new ListItmInf();
            var cc = item.UserRightsType;
            // Maps the four rights types to the values 0 through 3; for example, ReadOnly ORs in
            // 2, and None ORs in 0, which leaves the flag unchanged. Any other enum value throws,
            // and the message includes that value.
            switch (cc) {
                case UserRightsTypes.None:
                    aa._flag |= 0u;
                    break;
                case UserRightsTypes.Disabled:
                    aa._flag |= 1u;
                    break;
                case UserRightsTypes.ReadOnly:
                    aa._flag |= 2u;
                    break;
                case UserRightsTypes.Enabled:
                    aa._flag |= 3u;
                    break;
                default:
                    throw new InvalidOperationException("用户权限类型异常:" + cc.ToString());
            }

            // With b true, the title comes from G6O1YBfT4U, applied to the item's collection
            // together with the text-library data and the language service; otherwise the text
            // library looks the title up by TitleDescriptionId.
            aa._str = (TStr)(b ? ((TextLibrary2)services.GetTextLibService())
                             .GetTStr(LocalizationKeys.G6O1YBfT4U(item.TitleDescribeCollection, services.GetTextLibraryData(), services.GetLanguageServiceInstance()))
                           : ((TextLibrary2)services.GetTextLibService()).GetTStr(item.TitleDescriptionId));
            return aa;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetItemText(this object a, bool b, int c, object f) {
            var item = (UserRightsItemModel)a;
            // Follows the text-library path: entry, then first status text, then the text for
            // language c. If any step is missing, the result is an empty string instead of an
            // exception.
            if (!b) {
                var e = ((IReadonlyTextLibraryService)((BuildContext)f).Services.GetTextLibService()).Items
                    .TryGetValue(item.TitleDescriptionId);
                if (e == null) {
                    return string.Empty;
                }

                var statusText = e.StatusTexts.FirstOrDefault();
                if (statusText == null) {
                    return string.Empty;
                }

                var g = statusText.LanguageTexts.TryGetValue(c);
                if (g == null) {
                    return string.Empty;
                }

                return g.Text;
            } else {
                // Indexes the item's own collection directly by c, without the empty-string
                // fallbacks of the other branch.
                return item.TitleDescribeCollection[c];
            }
        }
    }
}
