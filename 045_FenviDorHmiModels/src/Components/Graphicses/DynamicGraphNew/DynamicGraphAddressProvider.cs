/*
 * Exposes the control address of the newer dynamic graph type for listing, search and replacement.
 * That type stores the address as INewAddress, so each use wraps it in
 * NewAddressToWriteableAddressAdapter to fit the IWritableAddress-based API. The address counts
 * only while UseDynamicGraph is true. DynamicGraphLocationTable and DynamicGraphLocationManager
 * resolve to the types in this namespace, not the imported DynamicGraph ones, because
 * same-namespace types take precedence over using directives.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew
{
    public class DynamicGraphAddressProvider : AddressProvider
    {
        public DynamicGraphAddressProvider(Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            if (_model.UseDynamicGraph)
            {
                // The list is built eagerly, so the flag is read when GetAddresses is called; a
                // new adapter is created on every call.
                addresses.Add(new NewAddressToWriteableAddressAdapter(_model.ControlAddress));
            }
            
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            if (_model.UseDynamicGraph)
            {
                results.AddRange(
                                AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.ControlAddress),
                                                        parentLocation.AppendNew(
                                                            DynamicGraphLocationTable.ControlAddress), filter));
            }

            return results;
        }

        /// <summary>
        /// The location must start with the ControlAddress frame appended by FindAddressesCore,
        /// because DynamicGraphLocationManager accepts no other frame.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return
                options.Replace(new DynamicGraphLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        private readonly Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph _model;
    }
}
