/*
 * Invalid-input handling chosen by the indicator model. ShowErrorState is 0, the default, and both
 * members carry a ResourceKey.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum InvalidInputActions
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.InvalidInputActions.ShowErrorState")]
        ShowErrorState,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.InvalidInputActions.KeepCurrentState")]
        KeepCurrentState
    }
}
