/*
 * Indicator display mode together with its register control settings.
 */
namespace FenviDor.Hmi.Components.Parts.Indicator {
    public interface IIndicatorUsage {
        IndicatorDisplayType DisplayType { get; }
        IIndicatorRegisterControl RegisterControl { get; }
    }
}
