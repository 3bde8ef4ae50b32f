/*
 * Word switch action: extends ISwitchAction with usage data, which holds the word function and its
 * operation settings, plus an address and trigger-condition data.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface IWordSwitchActionData : ISwitchAction
    {
        #region Properties

        IWordSwitchActionUsageData Usage { get; }

        INewAddress Address { get; }

        ISwitchTriggerConditionData SwitchTriggerConditionData { get; }

        #endregion Properties
    }
}
