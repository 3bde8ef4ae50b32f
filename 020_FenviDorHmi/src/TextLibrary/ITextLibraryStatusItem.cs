/*
 * One status of a text item: an int status id and its texts, keyed by int language id.
 */
namespace FenviDor.Hmi.TextLibrary {
    using Torvoto.Annotations;
    using Torvoto.Collection;
    using FenviDor.Validation;


    [CheckTypePublic, CheckMemberPublic]
    public interface ITextLibraryStatusItem {
        int StatusId { get; }

        [NotNull]
        IKeyBasedReadonlyCollection<int, ITextLibraryLanguageTextItem> LanguageTexts { get; }
    }
}
