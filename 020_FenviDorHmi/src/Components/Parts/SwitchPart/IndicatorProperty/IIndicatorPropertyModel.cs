/*
 * Indicator settings of a switch part: a UseIndicator flag, display and register types, and
 * separate bit, word and combined addresses, each with its own state collection. It also holds
 * invalid-input handling: a notification address, a NotifyInvalidInput flag and an
 * InvalidInputAction choice.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface IIndicatorPropertyModel
    {
        bool UseIndicator { get; }

        IndicatorDisplayType DisplayType { get; }

        RegisterControlType RegisterControlType { get; }

        IWritableAddress BitAddress { get; }

        IWritableAddress WordAddress { get; }

        IWritableAddress MultiCombineAddress { get; }

        bool IsSameAsSwitchAddress { get; }

        IEnumerable<IStateModel> BitStateCollection { get; }

        IEnumerable<IStateModel> WordStateCollection { get; }

        IEnumerable<IStateModel> MultiStateCollection { get; }

        IWritableAddress InvalidInputNotificationAddress { get; }

        bool NotifyInvalidInput { get; }
        /// <summary>
        /// StateCount is held as a separate value, not derived from the three state collections.
        /// </summary>
        int StateCount { get; }

        InvalidInputActions InvalidInputAction { get; }
    }
}
