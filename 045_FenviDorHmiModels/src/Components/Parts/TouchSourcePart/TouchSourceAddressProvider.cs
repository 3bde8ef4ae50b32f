/*
 * Collects, searches and replaces the writable addresses of a touch-source part by delegating to
 * two sub-providers: one over the model's generic settings and one over its dynamic graph info.
 * Both sub-providers are created anew on every call, so each call reads the model's current
 * settings and nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    public class TouchSourceAddressProvider : IComponentAddressProvider
    {
        private readonly ITouchSourceModel _model;

        public TouchSourceAddressProvider([NotNull] ITouchSourceModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            _model = model;
        }

        /// <summary>
        /// Generic-settings addresses come first, followed by the dynamic-graph ones, gathered into
        /// a new list.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            list.AddRange(
                new TouchSourceGenericAddressProvider(_model.GenericSettings).GetAddresses());
            list.AddRange(
                new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            return list;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,
            Guid? UniqueId)
        {
            bool needSkip = false;
            List<AddressSearchResult> list = new List<AddressSearchResult>();

            // A non-empty UniqueId ends the search here with an empty list, whether it differs
            // from the model's id or equals it. Only null or Guid.Empty reaches the sub-provider
            // searches below.
            if (UniqueId.HasValue && UniqueId != Guid.Empty)
            {
                Guid id = _model.UniqueId;
                if (id != UniqueId)
                {
                    return list;
                }
                else
                {
                    needSkip = true;
                }
            }
            if (needSkip)
            {
                return list;
            }

            // Each sub-search gets the parent location extended by its own table frame, so its
            // results carry a path down into this part.
            list.AddRange(new TouchSourceGenericAddressProvider(_model.GenericSettings).FindAddresses(options, parentLocation.AppendNew(TouchSourceLocationTable.GenericSettings)));
            list.AddRange(
                new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options,
                    parentLocation.AppendNew(TouchSourceLocationTable.DynamicGraphInfo)));
            return list;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager follows the context's frames to one writable address in this
            // model, and the replace options then produce the resulting address from it.
            var address = new TouchSourceLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }
    }
}
