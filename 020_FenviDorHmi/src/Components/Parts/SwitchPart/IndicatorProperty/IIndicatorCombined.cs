/*
 * Combined indicator settings: an address annotated CanBeNull, an IsSameAsSwitchAddress flag,
 * invalid-input settings and a sequence of word-condition statuses.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface IIndicatorCombined
    {
        [CanBeNull]
        INewAddress Address { get; }
        bool IsSameAsSwitchAddress { get; }
        IInvalidInput InvalidInput { get; }

        IEnumerable<ICombinedStatus> Statuses { get; }

    }
}
