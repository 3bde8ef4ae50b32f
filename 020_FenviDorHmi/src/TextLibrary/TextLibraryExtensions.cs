/*
 * Reads a text library service by walking item id, then status id, then language id through the
 * nested Items, StatusTexts and LanguageTexts lookups. TryGetLanguageTextItem and TryGetText
 * return null as soon as any level is missing. StatusExists throws when the item itself is absent
 * and only reports whether the status is present. StatusExists and TryGetText validate the ids
 * with the IdentifierConstraint checks before any lookup, while TryGetLanguageTextItem checks only
 * the service for null.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Core;

namespace FenviDor.Hmi.TextLibrary
{
    /// <summary>
    /// 文字库服务拓展
    /// </summary>
    public static class TextLibraryExtensions
    {
        /// <summary>
        /// 获取语言文本项
        /// </summary>
        [CanBeNull]
        public static ITextLibraryLanguageTextItem TryGetLanguageTextItem([NotNull] this IReadonlyTextLibraryService textLibraryService, Guid itemId, int statusId, int languageId)
        {
            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }

            // The null-conditional stops the chain at a missing item, so statusItem is null when
            // either the item or its status is absent.
            ITextLibraryStatusItem statusItem =
                textLibraryService.Items.TryGetValue(itemId)?.StatusTexts.TryGetValue(statusId);
            if (statusItem == null)
                return null;
            return statusItem.LanguageTexts.TryGetValue(languageId);
        }

        /// <summary>
        /// Unlike the Try methods, a missing item is an error here, so callers must know the item
        /// exists; a missing status just yields false.
        /// </summary>
        public static bool StatusExists([NotNull] this IReadonlyTextLibraryService service, Guid itemId, int statusId)
        {
            IdentifierConstraint.TextLibrary.CheckIdArgument(itemId, "itemId");
            IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, "statusId");

            // Contains is checked first so the GetValue call below is only reached for an item
            // that exists.
            if (!service.Items.Contains(itemId))
            {
                throw new TextLibraryItemNotExistsException(itemId);
            }

            return service.Items.GetValue(itemId).StatusTexts.TryGetValue(statusId) != null;
        }

        /// <summary>
        /// 获取对应语言文本
        /// </summary>
        /// <param name="service"><see cref="IReadonlyTextLibraryService"/></param>
        /// <param name="itemId">项id</param>
        /// <param name="statusId">状态id</param>
        /// <param name="languageId">语言id</param>
        /// <returns>可能是null，如果元素不存在或元素中不包含对应语言文本</returns>
        [CanBeNull]
        public static string TryGetText([NotNull] this IReadonlyTextLibraryService service, Guid itemId, int statusId, int languageId)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            // The ids are checked before the lookup, so an invalid id throws instead of being
            // reported as a missing text.
            IdentifierConstraint.TextLibrary.CheckIdArgument(itemId, "itemId");
            IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, "statusId");
            IdentifierConstraint.Language.CheckIdArgument(languageId, "languageId");

            ITextLibraryStatusItem statusText = service.Items.TryGetValue(itemId)?.StatusTexts.TryGetValue(statusId);
            // Returns null when the status is missing, when the language entry is missing, or when
            // the stored Text is itself null.
            return statusText?.LanguageTexts.TryGetValue(languageId)?.Text;
        }
    }
}
