/*
 * Gathers, searches and replaces the addresses of a meter component by handing each job to three
 * sub-providers, one per part of the meter: the normal meter settings, the dynamic graph and the
 * display conditions. Search results get locations built from the caller's parent location plus a
 * frame from MeterLocationTable. Replacement resolves such a location back through
 * MeterLocationManager, so the search and replace paths must use the same frames.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart
{
    internal class MeterAddressProvider : IComponentAddressProvider
    {
        readonly IMeterModel _model;

        public MeterAddressProvider([NotNull]IMeterModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        #region IComponentAddressProvider メンバー
        /// <summary>
        /// Builds a fresh list on each call in a fixed order: normal meter addresses first, then
        /// dynamic graph, then display conditions.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> result = new List<IWritableAddress>();

            result.AddRange(new MeterNormalAddressProvider(_model.MeterNormalInfo).GetAddresses());
            result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());

            return result;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            List<AddressSearchResult> result = new List<AddressSearchResult>();

            // A null or empty UniqueId skips this guard, and all three parts are searched. A
            // non-empty id that differs from the model's own UniqueId returns the empty list at
            // once.
            bool rejectProcess = false;
            if (UniqueId != null)
            {
                if (UniqueId != Guid.Empty)
                {
                    Guid componentId = _model.UniqueId;
                    if (UniqueId != componentId)
                    {
                        return result;
                    }
                    rejectProcess = true;
                }
            }

            if (rejectProcess)
            {
                return result;
            }

            // Each part searches under its own child location, so a result's location can later be
            // passed back to ReplaceAddress.
            result.AddRange(new MeterNormalAddressProvider(_model.MeterNormalInfo).FindAddresses(options, parentLocation.AppendNew(MeterLocationTable.MeterNormal)));
            result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(MeterLocationTable.DynamicGraph)));
            result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(MeterLocationTable.DisplaySetting)));
            return result;
        }

        /// <summary>
        /// Walks locatingContext through MeterLocationManager to the addressed IWritableAddress and
        /// gives it to options.Replace, whose result is returned.
        /// </summary>
        public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new MeterLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        /// <summary>
        /// Lookup by unique id is not offered for meters; any call throws NotSupportedException.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
