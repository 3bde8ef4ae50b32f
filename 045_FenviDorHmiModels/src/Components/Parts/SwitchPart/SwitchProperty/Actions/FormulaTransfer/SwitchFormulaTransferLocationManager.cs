/*
 * Resolves a location path below a formula-transfer action to the model value it names.
 * GetDataCore dequeues one frame and checks that the named field is active for the current
 * direction or notice flag. If the path ends there, it hands the value to getData; otherwise it
 * passes the remaining frames to an AddressLocationManager built on that PLC-side address. The
 * frames match those that FormulaTransferAddressProvider and SwitchFormulaTransferChecker attach
 * to their results.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer
{
    public class SwitchFormulaTransferLocationManager : LocationManager
    {
        private readonly ISwitchFormulaTransferModel _model;

        public SwitchFormulaTransferLocationManager([NotNull] ISwitchFormulaTransferModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // The table returns a new frame object on each read, so these == tests can match only
            // through IdentityLocationFrame's own equality, not by reference.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == SwitchFormulaTransferLocationTable.PLCAddress)
            {
                if (_model.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
                {
                    // No frames left means the path ends at the address itself. getData is
                    // optional, so a caller can test whether the path resolves and still get true.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.PLCAddress);
                        return true;
                    }
                    // Remaining frames point inside the address and are resolved by that address's
                    // own location manager, whose result is returned unchanged.
                    return new AddressLocationManager(_model.PLCAddress).TryGetData<object>(locatingContext, getData);
                }
                // A known frame whose field is inactive, such as PLCAddress while the direction is
                // FormulaToPLC, yields false instead of an exception.
                return false;
            }
            if (locationFrame == SwitchFormulaTransferLocationTable.PLCSourceAddress)
            {
                if (_model.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.PLCSourceAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.PLCSourceAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }
            if (locationFrame == SwitchFormulaTransferLocationTable.NoticeAddress)
            {
                if (_model.IsNoticeAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.NoticeAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.NoticeAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }
            // Formula-side addresses are leaves: frames left in the context after this one are not
            // read, and true is returned.
            if (locationFrame == SwitchFormulaTransferLocationTable.FormulaSourceAddress)
            {
                if (_model.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
                {
                    if (getData != null)
                        getData(_model.FormulaSourceAddress);
                    return true;
                }
                return false;
            }
            if (locationFrame == SwitchFormulaTransferLocationTable.FormulaAddress)
            {
                if (_model.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC)
                {
                    if (getData != null)
                        getData(_model.FormulaAddress);
                    return true;
                }
                return false;
            }

            // An inactive field returns false, but an unknown frame name throws.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
