/*
 * Bit indicator settings: an address annotated CanBeNull and an IsSameAsSwitchAddress flag.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface IIndicatorBit
    {
        [CanBeNull]
        INewAddress Address { get; }

        bool IsSameAsSwitchAddress { get; }
    }
}
