using FenviDor.Hmi.Font.Shadow;
using FenviDor.View;

namespace FenviDor.Hmi.Font.Advanced
{
    /// <summary>
    /// The shadow panel of the advanced font settings: edits the shadow it is given (colour and
    /// offsets) in place; the advanced dialog shows it while the font uses a shadow.
    /// </summary>
    public class FontShadowSettingsViewModel : ScreenWithModel<NewFontShadowSettingsInfo>
    {
    }
}
