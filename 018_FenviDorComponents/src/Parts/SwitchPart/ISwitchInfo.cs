/*
 * Exposes a switch's indicator property info as a read-only property.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    public interface ISwitchInfo
    {
        IndicatorPropertyInfo IndicatorProperty { get; }
    }
}
