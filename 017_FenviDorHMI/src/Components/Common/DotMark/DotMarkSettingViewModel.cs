using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.DotMark
{
    /// <summary>
    /// The dot-mark panel of a sampling channel's settings: edits the mark it is given (colour, size,
    /// point shape) in place; the channel page shows it while the channel marks its points.
    /// </summary>
    public class DotMarkSettingViewModel : ScreenWithModel<DotMarkSettingInfo>
    {
    }
}
