/*
 * Looks up text entries by Guid: an existence test, a fetch of the whole item, and the language
 * texts for one status id.
 */
namespace FenviDor.Hmi.TextLibrary
{
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface ITextLibService
    {
        bool TextItemExists(System.Guid id);

        ITextLibItem GetTextLibItem(System.Guid key);

        IEnumerable<string> GetLanguageTextsByTextItemGuid(System.Guid id, int statusId);
    }
}
