/*
 * Gathers and searches the writable addresses of a sector ring by building fresh child providers
 * for its dynamic-graph, lamp and display-setting parts on every call. Each search result's
 * location is the parent location extended by a SectorRingLocationTable frame. ReplaceAddress
 * resolves such locations through SectorRingLocationManager, which matches those same frames, so
 * the frames used in the two places must agree.
 */
#region using

using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.SectorRing
{
    public class SectorRingAddressProvider : IComponentAddressProvider
    {
        private readonly ISectorRingModel _model;

        public SectorRingAddressProvider([NotNull]ISectorRingModel model)
        {
            #region Contracts

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            #endregion

            _model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            // Addresses are listed in this order: dynamic graph, then lamp, then display setting.
            // The list is built anew on each call.
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).GetAddresses());
            addresses.AddRange(new LampForClosedAddressProvider(_model.Lamp).GetAddresses());
            addresses.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).GetAddresses());
            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            var IsOnlyFindUniqueId = false;
            var addressSearchResult = new List<AddressSearchResult>();
            // A null id or Guid.Empty skips the filter and searches all three parts. A non-empty
            // id that differs from _model.UniqueId returns the empty list at once. A non-empty id
            // equal to it sets IsOnlyFindUniqueId, which returns the empty list just below. So,
            // for example, passing the model's own UniqueId also yields no results.
            if (UniqueId != null)
            {
                if (UniqueId != System.Guid.Empty)
                {
                    var guid = _model.UniqueId;

                    if (guid != UniqueId)
                    {
                        return addressSearchResult;
                    }
                    else
                    {
                        IsOnlyFindUniqueId = true;
                    }
                }

            }
            if(IsOnlyFindUniqueId){
                return addressSearchResult;
            }

            addressSearchResult.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).FindAddresses(options, parentLocation.AppendNew(SectorRingLocationTable.DynamicGraph)));

            addressSearchResult.AddRange(new LampForClosedAddressProvider(_model.Lamp).FindAddresses(options, parentLocation.AppendNew(SectorRingLocationTable.Lamp)));

            // The display-setting part is located under the DisplayInfo frame, which is the frame
            // SectorRingLocationManager compares against to reach DisplaySetting.
            addressSearchResult.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(SectorRingLocationTable.DisplayInfo)));
            return addressSearchResult;
        }

        public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // Resolves the address at the context's location through the sector ring's location
            // manager and passes it to options.Replace with null as the second argument.
            return options.Replace(new SectorRingLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotImplementedException();
        }
    }
}
