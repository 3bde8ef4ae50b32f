/*
 * Bit switch action: extends ISwitchAction with a SwitchBitFuncType, a PulseWidth int, an address
 * and trigger-condition data.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface IBitSwitchActionData : ISwitchAction
    {
        #region Properties

        SwitchBitFuncType FuncType { get; }

        int PulseWidth { get; }

        INewAddress Address { get; }

        ISwitchTriggerConditionData SwitchTriggerConditionData { get; }

        #endregion
    }
}
