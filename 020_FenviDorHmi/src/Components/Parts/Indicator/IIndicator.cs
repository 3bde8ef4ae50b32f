/*
 * A use flag plus the usage settings of an indicator.
 */
namespace FenviDor.Hmi.Components.Parts.Indicator {
    public interface IIndicator {
        bool UseIndicator { get; }
        IIndicatorUsage Usage { get; }
    }
}
