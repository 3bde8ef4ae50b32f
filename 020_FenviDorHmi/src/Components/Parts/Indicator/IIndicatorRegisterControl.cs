/*
 * Register control for an indicator: a control type with separate bit, word and combined settings
 * objects.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;

namespace FenviDor.Hmi.Components.Parts.Indicator {
    public interface IIndicatorRegisterControl {
        RegisterControlType ControlType { get; }
        IIndicatorBit Bit { get; }
        IIndicatorWord Word { get; }
        IIndicatorCombined Combined { get; }
    }
}
