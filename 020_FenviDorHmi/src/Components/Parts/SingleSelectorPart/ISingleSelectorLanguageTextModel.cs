/*
 * One language's text for a single-selector state: its language number, settable text and writable
 * font.
 */
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public interface ISingleSelectorLanguageTextModel
    {
        int LanguageSN { get; }
        string LanguageText { get; set; }
        IWritableFont FontInfo { get; }
    }
}
