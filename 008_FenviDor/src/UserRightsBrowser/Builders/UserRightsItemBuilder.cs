using System;
using System.Linq;

using BuildContexts;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.TextLibrary;

using LocalizationTables;

using TextLibrary;

namespace UserRightsBrowser.Builders
{
    /// <summary>
    /// 用户权限项Build
    /// </summary>
    internal static class UserRightsItemBuilder
    {
        /// <summary>
        /// 用户级属性转换为listItem
        /// </summary>
        /// <param name="this">用户级属性对象</param>
        /// <param name="withlable">是否使用标签文本</param>
        /// <param name="buildContext">buildContext</param>
        /// <returns>listItem</returns>
        public static ListItmInf BuildListItem(this UserRightsItemModel @this, bool withlable, IBuildContext buildContext)
        {
            // Each item gets a fresh entry, so OR-ing into _flag just sets it to the column code:
            // RightsNo 0, UserName 1, Permissions 2, Logout 3.
            ListItmInf listItmInf = new ListItmInf();
            switch (@this.UserRightsType)
            {
                case UserRightsTypes.RightsNo:
                    // OR with zero leaves the flag at 0; this case exists so RightsNo is
                    // accepted rather than falling into the exception.
                    listItmInf._flag |= 0u;
                    break;
                case UserRightsTypes.UserName:
                    listItmInf._flag |= 1u;
                    break;
                case UserRightsTypes.Permissions:
                    listItmInf._flag |= 2u;
                    break;
                case UserRightsTypes.Logout:
                    listItmInf._flag |= 3u;
                    break;
                // Any other column value stops the build instead of producing an entry with an
                // undefined flag.
                default:
                    throw new InvalidOperationException("用户权限类型异常:" + @this.UserRightsType);
            }

            ITextLibraryAccess textLibrary = buildContext.Services.TextLibraryService();
            // With labels, the per-language titles are first turned into a localization table;
            // otherwise the item points at an existing text-library entry by its id.
            listItmInf._str = withlable
                ? textLibrary.GetTStr(LocalizationTableBuilder.ToTextLibItem(@this.TitleDescribeCollection, buildContext.Services.TextLibraryContext(), buildContext.Services.LanguageService()))
                : textLibrary.GetTStr(@this.TitleDescriptionId);

            return listItmInf;
        }

        /// <summary>
        /// 获取指定语言的标题文本
        /// </summary>
        /// <param name="this">用户级属性对象</param>
        /// <param name="withlable">是否使用标签文本</param>
        /// <param name="languageId">语言编号</param>
        /// <param name="buildContext">buildContext</param>
        /// <returns>标题文本</returns>
        public static string GetLanguageText(this UserRightsItemModel @this, bool withlable, int languageId, IBuildContext buildContext)
        {
            if (withlable)
            {
                // In label mode the collection indexer is used directly, so a language missing
                // from the collection is handled however that indexer handles it, not by the
                // empty-string fallbacks below.
                return @this.TitleDescribeCollection[languageId];
            }

            ITextLibraryItem textItem = buildContext.Services.TextLibraryService().Items.TryGetValue(@this.TitleDescriptionId);
            if (textItem == null)
            {
                return string.Empty;
            }

            // Only the first status text is read; an entry with no status texts yields an empty
            // string.
            ITextLibraryStatusItem statusItem = textItem.StatusTexts.FirstOrDefault();
            if (statusItem == null)
            {
                return string.Empty;
            }

            // A missing entry, status or language each falls back to an empty string, so callers
            // never receive null from this path.
            ITextLibraryLanguageTextItem languageText = statusItem.LanguageTexts.TryGetValue(languageId);
            if (languageText == null)
            {
                return string.Empty;
            }

            return languageText.Text;
        }
    }
}
