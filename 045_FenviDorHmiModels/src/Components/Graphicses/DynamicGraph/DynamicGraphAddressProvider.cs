/*
 * Exposes the control address of a dynamic graph model for listing, search and replacement. The
 * address counts only while UseDynamicGraph is true. Search places it under the ControlAddress
 * frame, which DynamicGraphLocationManager resolves when ReplaceAddressCore looks the address up
 * again.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph
{
    internal class DynamicGraphAddressProvider : AddressProvider
    {
        public DynamicGraphAddressProvider([NotNull] IDynamicGraphModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
           // Because this is an iterator, the flag is read when the sequence is enumerated, not
           // when GetAddresses is called; with the flag off nothing is yielded.
           if (_model.UseDynamicGraph)
            {
                yield return _model.ControlAddress;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            if (_model.UseDynamicGraph)
            {                
                results.AddRange(
                                AddressUtils.FindAddress(_model.ControlAddress,
                                                        parentLocation.AppendNew(
                                                            DynamicGraphLocationTable.ControlAddress), filter));                
            }

            return results;
        }

        /// <summary>
        /// The location must begin with the ControlAddress frame that FindAddressesCore appended,
        /// since that is the only frame DynamicGraphLocationManager accepts.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return
                options.Replace(new DynamicGraphLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        private readonly IDynamicGraphModel _model;
    }
}
