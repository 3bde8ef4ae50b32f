/*
 * Screen whose model is an AutoLoopInfo, adding nothing to its base.
 */
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Indicator.AutoLoop
{
    public class AutoLoopViewModel : ScreenWithModelBase<AutoLoopInfo>
    {
        
    }
}
