/*
 * Tag text for one language, keyed by LanguageSN: a writable text string, its font, and its own
 * horizontal and vertical positions.
 */
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface ITagLanguageTextModel
    {
        #region Properties

        int LanguageSN { get; }

        string LanguageText { get; set; }

        IWritableFont FontInfo { get; }

        ITagHorizontalPositionModel TagHorizontalPosition { get; }

        ITagVerticalPositionModel TagVerticalPosition { get; }

        #endregion
    }
}
