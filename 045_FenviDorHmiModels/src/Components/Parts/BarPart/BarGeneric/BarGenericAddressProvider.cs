/*
 * Collects and searches the addresses of a bar's generic settings: the maximum and minimum
 * numbers, the origin variable for deviation bars, and the read address. GetAddresses returns them
 * as a flat list. FindAddressesCore returns them tagged with one location frame per field.
 * ReplaceAddressCore resolves such a location back to an address through the generic location
 * manager, then hands it to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric
{
    internal class BarGenericAddressProvider : AddressProvider
    {
        private readonly IBarGenericModel _model;

        public BarGenericAddressProvider([NotNull] IBarGenericModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The order is fixed: maximum, minimum, origin when included, then the read address.
            // The read address is added as it is rather than expanded through a number provider.
            var result = new List<IWritableAddress>();
            result.AddRange(new NumberAddressProvider(_model.Maximun).GetAddresses());
            result.AddRange(new NumberAddressProvider(_model.Minimun).GetAddresses());
            // The origin variable counts only for deviation bars, so it is left out of both listing
            // and search for every other bar type.
            if (_model.BarType == GraphicsDesigner.Presentation.Shapes.BarType.Declinational)
            {
                result.AddRange(new NumberAddressProvider(_model.OriginVariable).GetAddresses());
            }

            result.Add(_model.ReadAddress);

            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // Only parentLocation is checked here; the filter is passed unchanged to every nested
            // search.
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            List<AddressSearchResult> results = new List<AddressSearchResult>();
            results.AddRange(new NumberAddressProvider(_model.Maximun).FindAddresses(parentLocation.AppendNew(BarGenericLocationTable.MaximunAddress), filter));
            results.AddRange(new NumberAddressProvider(_model.Minimun).FindAddresses(parentLocation.AppendNew(BarGenericLocationTable.MinmunAddress), filter));
            // This is the same bar-type rule as in GetAddresses, so listing and search agree on
            // whether the origin variable appears.
            if (_model.BarType == GraphicsDesigner.Presentation.Shapes.BarType.Declinational)
            {
                results.AddRange(new NumberAddressProvider(_model.OriginVariable).FindAddresses(parentLocation.AppendNew(BarGenericLocationTable.OriginAddress), filter));
            }
            results.AddRange(AddressUtils.FindAddress(_model.ReadAddress, parentLocation.AppendNew(BarGenericLocationTable.Address), filter));
   
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location context must point at a field this provider's search produced; the data
            // found there is requested as an IWritableAddress.
            return options.Replace(new BarGenericLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
