/*
 * Exposes the writable addresses of one alarm group's counter settings for address listing, search
 * and replacement. Only addresses whose feature flag is on take part. Search results carry
 * location frames that GroupAlertAndEventCounterSetLocationManager accepts, and replacement uses
 * that manager to resolve a location back to its address before handing it to the replace options.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using System.Collections.Generic;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Rule;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    using FenviDor.Hmi;

    public class GroupAlertAndEventCounterSetAddressProvider : AddressProvider
    {
        private readonly IGroupAlertAndEventCounterSetModel _model;
        public GroupAlertAndEventCounterSetAddressProvider(IGroupAlertAndEventCounterSetModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            this._model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The order is clear, accumulated, current, then shield. An address whose flag is off
            // is left out even when one is stored.
            List<IWritableAddress> addresses = new List<IWritableAddress>();

            if (this._model.IsClearAccEventCount)
            {
                addresses.Add(this._model.ClearAccEventCountAddress);
            }

            if (this._model.IsReportAccEventCount)
            {
                addresses.Add(this._model.AccEventCountAddress);
            }

            if (this._model.IsReportCurEventCount)
            {
                addresses.Add(this._model.CurEventCountAddress);
            }
            if (this._model.IsShieldcommunication)
            {
                addresses.Add(this._model.ShieldcommunicationAddress);
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> searchResults = new List<AddressSearchResult>();
            // Each search appends that address's frame to parentLocation, so a result's location
            // leads back to the same address when passed to ReplaceAddressCore. The shield address
            // uses the ShieldcommunicationAddress frame rather than a Group-prefixed one, and the
            // location manager matches that same frame.
            if (this._model.IsClearAccEventCount)
            {
                searchResults.AddRange(this._model.ClearAccEventCountAddress.FindAddress(
                    parentLocation.AppendNew(AlertAndEventConfigLocationTable.GroupClearAccEventCountAddress), filter));
            }

            if (this._model.IsReportAccEventCount)
            {
                searchResults.AddRange(this._model.AccEventCountAddress.FindAddress(
                    parentLocation.AppendNew(AlertAndEventConfigLocationTable.GroupAccEventCountAddress), filter));
            }


            if (this._model.IsReportCurEventCount)
            {
                searchResults.AddRange(this._model.CurEventCountAddress.FindAddress(
                    parentLocation.AppendNew(AlertAndEventConfigLocationTable.GroupCurEventCountAddress), filter));
            }
            if (this._model.IsShieldcommunication)
            {
                searchResults.AddRange(this._model.ShieldcommunicationAddress.FindAddress(
                    parentLocation.AppendNew(AlertAndEventConfigLocationTable.ShieldcommunicationAddress), filter));
            }
            return searchResults;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // A new location manager over the same model consumes the location frames and returns
            // the address they point to.
            var address =
                new GroupAlertAndEventCounterSetLocationManager(this._model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address, null);
        }
    }
}
