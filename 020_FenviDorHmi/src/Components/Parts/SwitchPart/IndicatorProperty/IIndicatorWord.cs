/*
 * Word indicator settings: an address, an IsSameAsSwitchAddress flag, a sequence of word statuses
 * and invalid-input settings.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface IIndicatorWord
    {
        INewAddress Address { get; }
        bool IsSameAsSwitchAddress { get; }
        IEnumerable<IWordStatus> Statuses { get; }
        IInvalidInput InvalidInput { get; }
    }
}
