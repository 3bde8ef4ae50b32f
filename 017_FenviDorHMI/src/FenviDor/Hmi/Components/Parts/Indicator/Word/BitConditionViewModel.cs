/*
 * Screen for a BitConditionInfo that adds nothing to the ScreenWithModel base aliased as Screen.
 */
using FenviDor.Hmi.Common;

using Caliburn.Micro;
using Screen = FenviDor.View.ScreenWithModel<FenviDor.Hmi.Components.Parts.Indicator.Word.BitConditionInfo>;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class BitConditionViewModel : Screen
    {
    }
}
