/*
 * Lists and searches the addresses used by an indicator word model. These are its own address
 * (unless it shares the switch address), its invalid-input addresses, and the addresses of each
 * word status. GetAddresses yields them lazily in that order. FindAddressesCore walks the same
 * three sources and tags every hit with a location built under the parent location. Replacement is
 * handed to a location manager, which resolves the target address from the locating context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    public class IndicatorWordAddressProvider : AddressProvider
    {
        private readonly IIndicatorWord _model;

        public IndicatorWordAddressProvider(IIndicatorWord model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // When the indicator reuses the switch address, its own Address is skipped in both
            // listing and searching.
            if (!_model.IsSameAsSwitchAddress)
                yield return new NewAddressToWriteableAddressAdapter(_model.Address);

            foreach (var address in new InvalidInputAddressProvider(_model.InvalidInput).GetAddresses())
                yield return address;

            foreach (var status in _model.Statuses)
            {
                foreach (var address in new WordStatusAddressProvider(status).GetAddresses())
                    yield return address;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();

            if (!_model.IsSameAsSwitchAddress)
            {
                result.AddRange(AddressUtils.FindAddress(
                    new NewAddressToWriteableAddressAdapter(_model.Address),
                    parentLocation.AppendNew(IndicatorWordLocationTable.Address),
                    filter));
            }

            result.AddRange(new InvalidInputAddressProvider(_model.InvalidInput).FindAddresses(
                parentLocation.AppendNew(IndicatorWordLocationTable.InvalidAddress), filter));

            // The list gives each status a zero-based index for its location frame; for example,
            // the third status gets index 2 under Statuses.
            var statuses = _model.Statuses.ToList();
            foreach (var status in statuses)
            {
                var containerLocation = parentLocation
                    .AppendNew(IndicatorWordLocationTable.Statuses)
                    .AppendNew(IndicatorWordLocationTable.GetIndexLocationFrame(statuses.IndexOf(status)));

                result.AddRange(new WordStatusAddressProvider(status).FindAddresses(containerLocation, filter));
            }

            return result;
        }

        protected override IAddress ReplaceAddressCore(
            LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager looks up the address to replace from the context, and
            // options.Replace returns the new address.
            return options.Replace(
                new IndicatorWordLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
