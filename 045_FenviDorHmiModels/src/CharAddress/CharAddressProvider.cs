/*
 * Lets address search and replace reach the single address held by a char-address model. Found
 * addresses are tagged with the parent location plus the AddressInfo frame. A replace request
 * carries such a location back, and CharAddressLocationManager resolves it to the address before
 * the replace options act on it.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.CharAddress
{
    public class CharAddressProvider : AddressProvider
    {
        private readonly ICharAddressModel _model;

        public CharAddressProvider([Torvoto.Annotations.NotNull] ICharAddressModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The model's address is yielded as it is, so the sequence always has one element, and
            // that element is null when the model has no address.
            yield return _model.AddressInfo;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addressReplaceResults = new List<AddressSearchResult>();
            addressReplaceResults.AddRange(
                AddressUtils.FindAddress(_model.AddressInfo,
                    parentLocation.AppendNew(CharAddressLocationTable.AddressInfo), filter));
            return addressReplaceResults;
        }

        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var other = new CharAddressLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(other, null);
        }
    }
}
