using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.AddressLabel
{
    /// <summary>
    /// Exposes the address labels' addresses to project search and replace: each label's address
    /// is found under the label's id frame, then AddressLabelLocationTable.Address.
    /// </summary>
    public class AddressLabelAddressProvider : AddressProvider
    {
        private readonly IEnumerable<IAddressLabel> _labels;
        private readonly IAddressLabelService _addressLabelService;

        public AddressLabelAddressProvider([NotNull] IEnumerable<IAddressLabel> labels, [NotNull] IAddressLabelService addressLabelService)
        {
            _labels = labels ?? throw new ArgumentNullException(nameof(labels));
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            return _labels.Select(t => t.Address).ToList();
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            foreach (var label in _labels)
            {
                var labelLocation = parentLocation.AppendNew(new GuidIdentityLocationFrame(label.Id));
                results.AddRange(label.Address.FindAddress(labelLocation.AppendNew(AddressLabelLocationTable.Address), filter));
            }
            return results;
        }

        /// <summary>
        /// The old address is resolved from the same path FindAddressesCore produced.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var address = new AddressLabelLocationManager(_addressLabelService).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }
    }
}
