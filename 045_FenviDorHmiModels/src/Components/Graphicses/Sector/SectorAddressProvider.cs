/*
 * Gathers the writable addresses of a sector graphic from the address providers of its three
 * parts: the dynamic graph, the closed-graph lamp and the display setting. Each provider is built
 * fresh over the matching model part on every call. A search runs the same three providers, each
 * under a child of the parent location taken from SectorLocationTable, so a hit can be located
 * again. Replacement resolves the address through SectorLocationManager and hands it to the
 * replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Graphicses.Sector;

namespace FenviDor.Hmi.Models.Components.Graphicses.Sector
{
    public class SectorAddressProvider: IComponentAddressProvider
    {
        private readonly ISectorModel _model;

        public SectorAddressProvider([NotNull] ISectorModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Concatenates the three parts' addresses in a fixed order: dynamic graph, then lamp, then
        /// display setting. Nothing is filtered or deduplicated.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            addresses.AddRange((new DynamicGraphAddressProvider(_model.DynamicGraph)).GetAddresses());

            addresses.AddRange((new LampForClosedAddressProvider(_model.Lamp)).GetAddresses());

            addresses.AddRange((new DisplaySettingAddressProvider(_model.DisplaySetting)).GetAddresses());

            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,Guid? UniqueId)
        {
            var flag = false;
            var result = new List<AddressSearchResult>();
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                if (_model.UniqueId != UniqueId)
                {
                    return result;
                }
                flag = true;
            }
            if (flag)
            {
                return result;
            }
            // Each part is searched under its own tab frame appended to parentLocation. These
            // frames must stay the ones SectorLocationManager dispatches on, or a result could not
            // be followed back to its part.
            result.AddRange((new DynamicGraphAddressProvider(_model.DynamicGraph)).FindAddresses(options, parentLocation.AppendNew(SectorLocationTable.DynamicGraph)));
            result.AddRange((new LampForClosedAddressProvider(_model.Lamp)).FindAddresses(options, parentLocation.AppendNew(SectorLocationTable.Lamp)));
            result.AddRange((new DisplaySettingAddressProvider(_model.DisplaySetting)).FindAddresses(options, parentLocation.AppendNew(SectorLocationTable.DisplayInfo)));
            return result;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new SectorLocationManager(_model).GetData <IWritableAddress>( locatingContext), null);
        }
    }
}
