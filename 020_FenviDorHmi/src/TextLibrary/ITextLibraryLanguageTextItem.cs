/*
 * One text in one language, paired with an int language id.
 */
namespace FenviDor.Hmi.TextLibrary {
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface ITextLibraryLanguageTextItem {
        int LanguageId { get; }

		string Text { get; }
    }
}
