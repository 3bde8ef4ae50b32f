/*
 * Reports, searches and replaces the addresses held by a mode-box model, but only while the
 * model's DataMode is Trigger. A Word trigger condition contributes the word address plus the
 * trigger condition's own addresses, and a Bit condition contributes the bit address alone. Search
 * results are placed under the WordAdd, TB and BitAdd frames. ReplaceAddressCore resolves a
 * location back through ModeBoxLocationManager, which accepts those same frames under the same
 * mode checks, so the two classes must change together.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.Hmi.ModeBox;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.ModeBox
{
    internal class ModeBoxAddressProvider : AddressProvider
    {
        /// <summary>
        /// Read afresh on every call, so results follow the model's current mode and condition.
        /// </summary>
        readonly IModeBoxModel _model;

        public ModeBoxAddressProvider([NotNull] IModeBoxModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Example: Trigger with a Bit condition gives one entry, the bit address. Trigger with
        /// Word gives the word address followed by the trigger condition's addresses. Any other
        /// mode gives an empty list.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            if (_model.DataMode == DataMode.Trigger)
            {
                if (_model.TriggerConditionInfo.Condition == AddressType.Word)
                {
                    addresses.Add(_model.WordSmartAddress);
                    addresses.AddRange(new TriggerConditionAddressProvider(_model.TriggerConditionInfo).GetAddresses());
                }
                if (_model.TriggerConditionInfo.Condition == AddressType.Bit)
                {
                    addresses.Add(_model.BitSmartAddress);
                }
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var findings = new List<AddressSearchResult>();
            if (_model.DataMode == DataMode.Trigger)
            {
                if (_model.TriggerConditionInfo.Condition == AddressType.Word)
                {
                    findings.AddRange(_model.WordSmartAddress.FindAddress(parentLocation.AppendNew(ModeBoxLocationTable.WordAdd), filter));
                    findings.AddRange(new TriggerConditionAddressProvider(_model.TriggerConditionInfo).FindAddresses(parentLocation.AppendNew(ModeBoxLocationTable.TB), filter));
                }
                if (_model.TriggerConditionInfo.Condition == AddressType.Bit)
                {
                    findings.AddRange(_model.BitSmartAddress.FindAddress(parentLocation.AppendNew(ModeBoxLocationTable.BitAdd), filter));
                }
            }
            return findings;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            var locationManager = new ModeBoxLocationManager(_model);
            var address = locationManager.GetData<IWritableAddress>(locatingContext);
            // The address found at the location is passed to options.Replace, and whatever that
            // returns is the result.
            return options.Replace(address, null);
        }
    }
}
