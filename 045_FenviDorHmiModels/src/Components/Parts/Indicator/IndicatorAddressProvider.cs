/*
 * Gives the addresses of an indicator to listing, search and replace. For listing and search it
 * hands the model's Usage to IndicatorUsageAddressProvider, but only while UseIndicator is true;
 * otherwise it returns an empty list. Replace resolves the target address through
 * IndicatorLocationManager.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    public class IndicatorAddressProvider : AddressProvider
    {
        private readonly IIndicator _model;

        public IndicatorAddressProvider(IIndicator model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // Usage is only guaranteed to exist while the indicator is enabled, so it is not
            // touched when UseIndicator is false.
            if (this._model.UseIndicator)
                list.AddRange(new IndicatorUsageAddressProvider(this._model.Usage).GetAddresses());
            return list;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var list = new List<AddressSearchResult>();
            // Appends the Usage frame to the parent location, so every result carries a path that
            // IndicatorLocationManager can resolve again later.
            if (this._model.UseIndicator)
                list.AddRange(new IndicatorUsageAddressProvider(this._model.Usage).FindAddresses(parentLocation.AppendNew(IndicatorUsageLocationTable.Usage), filter));
            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context selects the single address to replace; resolution follows the
            // same UseIndicator and Usage rules as IndicatorLocationManager.
            return options.Replace(new IndicatorLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
