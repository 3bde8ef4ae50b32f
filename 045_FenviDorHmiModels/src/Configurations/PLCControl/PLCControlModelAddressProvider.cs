/*
 * Lists and locates the PLC addresses that a PLC control model uses, choosing them by the model's
 * control type and trigger settings. GetAddresses yields the bare addresses. FindAddressesCore
 * walks the same branches but pairs each match with a location built under the parent location, so
 * that search results point back to the right field. When a control uses a condition-type trigger,
 * the work is handed to a PLCTriggerConditionAddressProvider for that condition instead of using
 * the single trigger address. Replacement resolves the target address through a
 * PLCControlModelLocationManager.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// Address provider for one IPLCControlModel; the same model is read on every call, so results
    /// follow its current settings.
    /// </summary>
    public class PLCControlModelAddressProvider : AddressProvider
    {
        /// <summary>
        /// Never null after construction; every member reads its settings from it.
        /// </summary>
        private readonly IPLCControlModel _model;

        public PLCControlModelAddressProvider(
            [NotNull] IPLCControlModel model)
        {
            // This check runs when the object is built, unlike the iterator methods below, which
            // only run when enumerated.
            if (model == null)
            {
                throw new System.ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Yields nothing for control types that no branch matches. The branch conditions must stay
        /// identical to those in FindAddressesCore, or listing and searching would disagree about
        /// which addresses exist.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The plain trigger address is used by types that have no trigger condition, and by
            // BGLightControl, ProcessMacro and SoundControl only when their own condition is not
            // set to Condition.
            if (this._model.ControlType == PLCControlType.SwitchBasicWindow ||
                this._model.ControlType == PLCControlType.ReportCurWindowID
                ||
                (this._model.ControlType == PLCControlType.BGLightControl &&
                 this._model.BGLightControlTriggerCondition.Condition != PLCTriggerConditionType.Condition)
                ||
                (this._model.ControlType == PLCControlType.ProcessMacro &&
                 this._model.ProcessMacroTriggerCondition.Condition != PLCTriggerConditionType.Condition)
                ||
                (this._model.ControlType == PLCControlType.SoundControl &&
                 this._model.SoundControlTriggerCondition.Condition != PLCTriggerConditionType.Condition)
                || this._model.ControlType == PLCControlType.PrintScreen
                || this._model.ControlType == PLCControlType.ForceBuzzer)
            {
                yield return this._model.TriggerAddress;
            }

            // With a Condition trigger, these three types yield the addresses of their own trigger
            // condition in place of TriggerAddress. For example, SoundControl with Condition ==
            // Condition yields only the sound condition's addresses.
            if (this._model.ControlType == PLCControlType.BGLightControl &&
                this._model.BGLightControlTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                foreach (var item in new PLCTriggerConditionAddressProvider(this._model.BGLightControlTriggerCondition).GetAddresses())
                {
                    yield return item;
                }
            }

            if (this._model.ControlType == PLCControlType.ProcessMacro &&
                this._model.ProcessMacroTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                foreach (var item in new PLCTriggerConditionAddressProvider(this._model.ProcessMacroTriggerCondition).GetAddresses())
                {
                    yield return item;
                }
            }

            if (this._model.ControlType == PLCControlType.SoundControl &&
                this._model.SoundControlTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                foreach (var item in new PLCTriggerConditionAddressProvider(this._model.SoundControlTriggerCondition).GetAddresses())
                {
                    yield return item;
                }
            }

            // CaptureScreen uses TriggerBitAddress rather than TriggerAddress, so it is kept out
            // of the first branch.
            if (this._model.ControlType == PLCControlType.CaptureScreen)
            {
                yield return this._model.TriggerBitAddress;

                // The window address is only needed when the window ID is read from the PLC. With
                // SelectedWindow, only TriggerBitAddress is yielded.
                if (this._model.CaptureWindowIdType == CaptureWindowIdType.PlcWindow)
                {
                    yield return this._model.CaptureWindowAddress;
                }
            }
        }

        /// <summary>
        /// Mirrors GetAddresses branch for branch. Each address is passed to
        /// AddressUtils.FindAddress with the filter and with a child location named after its field
        /// in PLCControlConfigLocationTable.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation,
            System.Func<IAddress, bool> filter)
        {
            if (
                this._model.ControlType == PLCControlType.SwitchBasicWindow ||
                this._model.ControlType == PLCControlType.ReportCurWindowID
                ||
                (this._model.ControlType == PLCControlType.BGLightControl &&
                 this._model.BGLightControlTriggerCondition.Condition != PLCTriggerConditionType.Condition)
                ||
                (this._model.ControlType == PLCControlType.ProcessMacro &&
                 this._model.ProcessMacroTriggerCondition.Condition != PLCTriggerConditionType.Condition)
                ||
                (this._model.ControlType == PLCControlType.SoundControl &&
                 this._model.SoundControlTriggerCondition.Condition != PLCTriggerConditionType.Condition)
                || this._model.ControlType == PLCControlType.PrintScreen
                || this._model.ControlType == PLCControlType.ForceBuzzer)
            {
                // The TriggerAddress location entry is shared by every type in the condition
                // above.
                foreach (
                    var result in
                        AddressUtils.FindAddress(
                            this._model.TriggerAddress,
                            parentLocation.AppendNew(PLCControlConfigLocationTable.TriggerAddress), filter))
                {
                    yield return result;
                }
            }

            // Condition results are located under the entry for that particular condition, so the
            // three conditions stay distinct even when they contain equal addresses.
            if (this._model.ControlType == PLCControlType.BGLightControl &&
                this._model.BGLightControlTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                foreach (
                    var item in new PLCTriggerConditionAddressProvider(this._model.BGLightControlTriggerCondition)
                        .FindAddresses(parentLocation.AppendNew(PLCControlConfigLocationTable
                            .BGLightControlTriggerCondition), filter))
                {
                    yield return item;
                }
            }

            if (this._model.ControlType == PLCControlType.ProcessMacro &&
                this._model.ProcessMacroTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                foreach (
                    var item in new PLCTriggerConditionAddressProvider(this._model.ProcessMacroTriggerCondition)
                        .FindAddresses(parentLocation.AppendNew(PLCControlConfigLocationTable
                            .ProcessMacroTriggerCondition), filter))
                {
                    yield return item;
                }
            }

            if (this._model.ControlType == PLCControlType.SoundControl &&
                this._model.SoundControlTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                foreach (
                    var item in new PLCTriggerConditionAddressProvider(this._model.SoundControlTriggerCondition)
                        .FindAddresses(parentLocation.AppendNew(PLCControlConfigLocationTable
                            .SoundControlTriggerCondition), filter))
                {
                    yield return item;
                }
            }

            // TriggerBitAddress and CaptureWindowAddress each get their own location entry,
            // separate from TriggerAddress.
            if (this._model.ControlType == PLCControlType.CaptureScreen)
            {
                foreach (
                    var result in
                        AddressUtils.FindAddress(
                            this._model.TriggerBitAddress,
                            parentLocation.AppendNew(PLCControlConfigLocationTable.TriggerBitAddress), filter))
                {
                    yield return result;
                }

                if (this._model.CaptureWindowIdType == CaptureWindowIdType.PlcWindow)
                {
                    foreach (
                        var result in
                            AddressUtils.FindAddress(
                                this._model.CaptureWindowAddress,
                                parentLocation.AppendNew(PLCControlConfigLocationTable.CaptureWindowAddress), filter))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// A location manager built on the same model resolves the writable address that the
        /// locating context points to. That address is then passed to options.Replace, whose result
        /// is returned.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(
                new PLCControlModelLocationManager(this._model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
