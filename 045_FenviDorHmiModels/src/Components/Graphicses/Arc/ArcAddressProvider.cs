/*
 * Gathers, searches and replaces the addresses of an arc component by delegating to the providers
 * of its three parts: the dynamic graph, the lamp and the display setting. Searching tags each
 * part's results with the parent location extended by that part's ArcLocationTable tab frame.
 * Replacement resolves such a path back through ArcLocationManager, so the frames appended here
 * must be ones that manager recognizes.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Arc
{
    internal partial class ArcAddressProvider : IComponentAddressProvider
    {
        private readonly IArcModel _model;

        public ArcAddressProvider([NotNull] IArcModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        #region IComponentAddressProvider Members

        /// <summary>
        /// The parts' addresses are concatenated in a fixed order: dynamic graph, lamp, display
        /// setting.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).GetAddresses());
            addresses.AddRange(new LampForUnClosedAddressProvider(_model.Lamp).GetAddresses());
            addresses.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).GetAddresses());
            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,Guid? UniqueId)
        {
            bool flag = false;
            var results = new List<AddressSearchResult>();
            if (UniqueId.HasValue)
            {
                if (!(UniqueId == Guid.Empty))
                {
                    Guid modelId = _model.UniqueId;

                    if (modelId != UniqueId)
                    {
                        return results;
                    }

                    flag = true;

                }
            }

            if (flag)
            {
                return results;
            }

            // Each sub-provider gets the parent location extended by its own tab frame, so a
            // result's location leads ArcLocationManager back to the same part.
            results.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).FindAddresses(
                        options, parentLocation.AppendNew(ArcLocationTable.DynamicGraph)));

            results.AddRange(new LampForUnClosedAddressProvider(_model.Lamp).FindAddresses(
                options, parentLocation.AppendNew(ArcLocationTable.Lamp)));

            results.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).FindAddresses(
                options, parentLocation.AppendNew(ArcLocationTable.DisplayInfo)));


            return results;
        }

        /// <summary>
        /// The path in locatingContext is resolved through ArcLocationManager to the current
        /// writable address, which is passed to options.Replace with null as its second argument;
        /// Replace's result is returned.
        /// </summary>
        public IAddress ReplaceAddress(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return
                options.Replace(
                    new ArcLocationManager(_model).GetData<IWritableAddress>(
                        locatingContext), null);
        }

        #endregion
    }
}
