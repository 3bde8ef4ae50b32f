/*
 * Indicator display modes; only the first two carry resource keys, and RegisterMode is value 0.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.Indicator {
    public enum IndicatorDisplayType {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.IndicatorDisplayType.RegisterMode")]
        RegisterMode,
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.IndicatorDisplayType.AutoLoopMode")]
        AutoLoopMode,
        FaultStepSelect,
        DisplayingSystemState
    }
}
