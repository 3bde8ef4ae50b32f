/*
 * Collects and searches the writable addresses of a sliding component by handing each of its parts
 * to that part's own address provider, and resolves a location back to an address for replacement.
 * GetAddresses and FindAddress visit the same four parts in the same order: SlidingGenera,
 * DynamicGraphInfo, ControlSettings and DisplaySettings. FindAddress tags each part's results with
 * a frame from SlidingLocationTable. ReplaceAddress hands a locating context to
 * SlidingLocationManager, which reads those same frames to reach the address.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.SlidingPart;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    using System;
    using System.Collections.Generic;

    public class SlidingAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// Part providers are built from this model on every call, so later changes to the model
        /// show up in the next call without a new provider.
        /// </summary>
        private readonly ISlidingModel _model;

        public SlidingAddressProvider([NotNull]ISlidingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            //滑屏常规
            addresses.AddRange((new SlidingGeneraAddressProvider(_model.SlidingGenera)).GetAddresses());

            //动态图形-
            addresses.AddRange((new DynamicGraphAddressProvider(_model.DynamicGraphInfo)).GetAddresses());

            //操作设置
            addresses.AddRange((new ControlSettingAddressProvider(_model.ControlSettings)).GetAddresses());

            //显示设置
            addresses.AddRange((new DisplayConditionAddressProvider(_model.DisplaySettings)).GetAddresses());


            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            var hasFind = false;
            var addresSearchResults = new List<AddressSearchResult>();
            // hasFind is set only when a non-empty id equals the model's UniqueId, and that case
            // returns the empty list just like a mismatch does. So the part searches below run
            // only when UniqueId is null or Guid.Empty.
            if (UniqueId.HasValue)
            {
                if (UniqueId != null && UniqueId != Guid.Empty)
                {
                    var componentId = this._model.UniqueId;
                    if (componentId != UniqueId)
                    {
                        return addresSearchResults;
                    }
                    else 
                    {
                        hasFind = true;                    
                    }
                }
            }

            if (hasFind)
            {
                return addresSearchResults;
            }
            //滑屏常规
            addresSearchResults.AddRange((new SlidingGeneraAddressProvider(_model.SlidingGenera)).FindAddresses(options, parentLocation.AppendNew(SlidingLocationTable.SlidingGenera)));

            //动态图形-
            addresSearchResults.AddRange((new DynamicGraphAddressProvider(_model.DynamicGraphInfo)).FindAddresses(options, parentLocation.AppendNew(SlidingLocationTable.DynamicGraphInfo)));

            //操作设置
            addresSearchResults.AddRange((new ControlSettingAddressProvider(_model.ControlSettings)).FindAddresses(options, parentLocation.AppendNew(SlidingLocationTable.ControlSettings)));

            //显示设置
            addresSearchResults.AddRange((new DisplayConditionAddressProvider(_model.DisplaySettings)).FindAddresses(options, parentLocation.AppendNew(SlidingLocationTable.DisplaySettings)));

            // Each result's location is parentLocation extended by one part frame, such as
            // SlidingGenera, plus whatever that part's provider appends.
            return addresSearchResults;
        }


        /// <summary>
        /// The locating context is resolved through SlidingLocationManager, and the
        /// IWritableAddress found there is passed to options.Replace, whose result is returned.
        /// </summary>
        public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new SlidingLocationManager(_model).GetData<IWritableAddress>(locatingContext));

        }
    }
}
