/*
 * Exposes the PLC-side addresses of a formula-transfer switch action to the address
 * search-and-replace machinery, and picks which ones apply from the model's transfer direction and
 * notice flag. GetAddresses returns the address objects themselves. FindAddressesCore searches the
 * same set and tags each hit with a location built from SwitchFormulaTransferLocationTable frames.
 * ReplaceAddressCore turns such a location back into an address through
 * SwitchFormulaTransferLocationManager, which applies the same direction and flag tests.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer
{
    internal class FormulaTransferAddressProvider : AddressProvider
    {
        private readonly ISwitchFormulaTransferModel _model;

        public FormulaTransferAddressProvider([NotNull] ISwitchFormulaTransferModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            // PLCToFormula contributes PLCAddress and FormulaToPLC contributes PLCSourceAddress; a
            // direction can match only one of these tests, and any other value adds neither. The
            // formula-side addresses are not listed here.
            if (_model.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
            {
                addresses.Add(_model.PLCAddress);
            }

            if (_model.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC)
            {
                addresses.Add(_model.PLCSourceAddress);
            }

            // The notice address does not depend on direction, so PLCToFormula with the flag set
            // yields PLCAddress followed by NoticeAddress.
            if (_model.IsNoticeAddress)
            {
                addresses.Add(_model.NoticeAddress);
            }

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
                                                                              Func<IAddress, bool> filter)
        {
            var addresses = new List<AddressSearchResult>();
            if (_model.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.PLCAddress, parentLocation.AppendNew(SwitchFormulaTransferLocationTable.
                    PLCAddress), filter));
            }

            if (_model.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.PLCSourceAddress, parentLocation.AppendNew(SwitchFormulaTransferLocationTable.
                    PLCSourceAddress), filter));
            }

            if (_model.IsNoticeAddress)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.NoticeAddress, parentLocation.AppendNew(SwitchFormulaTransferLocationTable.
                    NoticeAddress), filter));
            }
            return addresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
                                                       AddressReplaceOptions options)
        {
            // A new location manager over the same model consumes the frames in locatingContext to
            // find the address, which options then replaces.
            return options.Replace(new SwitchFormulaTransferLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
