/*
 * One language's text for a switch-change part: language number, settable text, writable font, and
 * horizontal and vertical tag positions from the switch part.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart
{
    public interface ISwitchChangeLanguageTextModel
    {
        int LanguageSN { get; }
        string LanguageText { get; set; }
        IWritableFont FontInfo { get; }
        ITagHorizontalPositionModel TagHorizontalPosition { get; }
        ITagVerticalPositionModel TagVerticalPosition { get; }
    }
}
