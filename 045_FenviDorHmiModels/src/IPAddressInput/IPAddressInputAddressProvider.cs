/*
 * Exposes the one writable address an IP address input model can hold, and lets the
 * address-provider base class search it and replace it. Listing and searching depend on the
 * model's Type being Variable. Replacement instead resolves its target through an
 * IPAddressInputLocationManager built over the same model.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.IPAddressInput
{
    public class IPAddressInputAddressProvider : AddressProvider
    {
        [NotNull]
        private readonly IIPAddressInputModel _model;

        public IPAddressInputAddressProvider([NotNull] IIPAddressInputModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <summary>
        /// This is an iterator, so the Type check runs when enumeration starts rather than at the
        /// call. Any Type other than Variable yields an empty sequence.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.Type == IPAddressInputType.Variable)
            {
                yield return _model.Variable;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.Type == IPAddressInputType.Variable)
            {
                // The Variable segment is appended to the parent location before the search is
                // handed to the variable's own FindAddress.
                using (var result = _model.Variable.FindAddress(parentLocation.AppendNew(IPAddressInputLocationTable.Variable), filter).GetEnumerator())
                {
                    while (result.MoveNext())
                    {
                        yield return result.Current;
                    }
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The context's location picks the address to replace. Whatever options.Replace
            // returns is passed back unchanged.
            return options.Replace(new IPAddressInputLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
