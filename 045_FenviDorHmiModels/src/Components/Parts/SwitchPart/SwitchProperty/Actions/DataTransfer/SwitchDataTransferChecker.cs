/*
 * Validates each address a switch data-transfer action currently uses by running an AddressChecker
 * on it. Each check runs under a location made of parentLocation plus the matching
 * SwitchDataTransferLocationTable frame. The selection is the same as
 * DataTransferAddressProvider's: the register count only for a Variable count type, and the bit or
 * word source/aim pair according to the data type. Reported rules therefore point at locations
 * that SwitchDataTransferLocationManager recognizes.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer
{
    public class SwitchDataTransferChecker : IChecker
    {
        private readonly ISwitchDataTransferModel _model;

        public SwitchDataTransferChecker([NotNull] ISwitchDataTransferModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Both arguments must be non-null, and they are checked before any address is. With a
        /// constant count type and a data type that is neither Bit nor Word, nothing is checked.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            if (_model.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Variable)
            {
                new AddressChecker(_model.RegisterCountVariableWord).Check(ruleContext, parentLocation.AppendNew(SwitchDataTransferLocationTable.RegisterCountAddress));
            }

            if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Bit)
            {
                new AddressChecker(_model.SourceAddressBit).Check(ruleContext, parentLocation.AppendNew(SwitchDataTransferLocationTable.SourceAddressBit));
                new AddressChecker(_model.AimAddressBit).Check(ruleContext, parentLocation.AppendNew(SwitchDataTransferLocationTable.AimAddressBit));
            }

            if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Word)
            {
                new AddressChecker(_model.SourceAddressWord).Check(ruleContext, parentLocation.AppendNew(SwitchDataTransferLocationTable.SourceAddressWord));
                new AddressChecker(_model.AimAddressWord).Check(ruleContext, parentLocation.AppendNew(SwitchDataTransferLocationTable.AimAddressWord));
            }
        }
    }
}
