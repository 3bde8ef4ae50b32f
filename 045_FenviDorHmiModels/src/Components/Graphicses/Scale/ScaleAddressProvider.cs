/*
 * Gathers and searches the writable addresses of a scale component by building a fresh child
 * provider for its normal-info part and one for its display-setting part on every call. Each
 * search result's location is the parent location extended by a ScaleLocationTable frame.
 * ReplaceAddress later resolves such a location through ScaleLocationManager, which compares
 * against the same frames, so the frames used here and there must stay in step.
 */
#region using

using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale
{
    public class ScaleAddressProvider : IComponentAddressProvider
    {
        private readonly IScaleModel _model;

        public ScaleAddressProvider([NotNull]IScaleModel model)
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

            // Normal-info addresses come first, then display-setting ones, in a list built anew on
            // each call.
            addresses.AddRange(new ScaleNormalAddressProvider(_model.NormalInfo).GetAddresses());
            addresses.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).GetAddresses());
            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            var IsOnlyFindUniqueId = false;
            var addressSearchResult = new List<AddressSearchResult>();
            // A null id or Guid.Empty skips the filter and reaches the child searches. A non-empty
            // id that differs from _model.UniqueId returns the empty list at once. One that equals
            // it sets IsOnlyFindUniqueId, which also returns the empty list just below, so only
            // the null or empty case yields results.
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

            addressSearchResult.AddRange(new ScaleNormalAddressProvider(_model.NormalInfo).FindAddresses(options, parentLocation.AppendNew(ScaleLocationTable.NormalInfo)));

            addressSearchResult.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(ScaleLocationTable.DisplaySetting)));
            return addressSearchResult;
        }

        public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // Resolves the address stored at the context's location through the scale's location
            // manager, then passes it to options.Replace with null as the second argument.
            return options.Replace(new ScaleLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotImplementedException();
        }
    }
}
