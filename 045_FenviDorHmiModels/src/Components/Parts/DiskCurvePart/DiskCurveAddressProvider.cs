/*
 * Gathers the writable addresses of a disk curve component from its four sections (normal info,
 * sampling channel, history data query and display settings). It hands each section of the model
 * to that section's own address provider and concatenates the results in that fixed order.
 * Searches extend the parent location with the section's tab frame from DiskCurveLocationTable, so
 * each result carries a path that DiskCurveLocationManager can later resolve. Replacement uses
 * that manager to find the address again from a locating context.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.DiskCurvePart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    public class DiskCurveAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// The component model whose sections are read on every call; nothing is cached, so each
        /// call reflects the model's current state.
        /// </summary>
        private readonly IDiskCurveModel _model;

        public DiskCurveAddressProvider([NotNull] IDiskCurveModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            addresses.AddRange(new DiskCurveNormalAddressProvider(_model.NormalInfo).GetAddresses());

            addresses.AddRange(new SamplingChannelAddressProvider(_model.SamplingChannel).GetAddresses());

            addresses.AddRange(new HistoryDataQueryAddressProvider(_model.HistoryDataQueryInfo, false).GetAddresses());

            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());

            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool IsFind = false;

            var ret = new List<AddressSearchResult>();
            //判断UniqueId，若为空表示全查询，不为空且不匹配则返回空
            if (UniqueId.HasValue)
            {
                if (UniqueId != null && UniqueId != Guid.Empty)
                {
                    var uniqueId = this._model.UniqueId;
                    if (uniqueId == UniqueId.GetValueOrDefault())
                    {
                        IsFind = true;
                    }
                    else
                    {
                        return ret;
                    }
                }
            }
            if (IsFind)// 找到该UniqueId
            {
                return ret;
            }
            // Each section's results are appended under its own tab frame, in tab order; for
            // example, a sampling channel hit gets parentLocation plus TrendChartChannelInfo.
            ret.AddRange(new DiskCurveNormalAddressProvider(_model.NormalInfo).FindAddresses(options,
                parentLocation.AppendNew(DiskCurveLocationTable.NormalInfo)));
            ret.AddRange(new SamplingChannelAddressProvider(_model.SamplingChannel).FindAddresses(options,
                parentLocation.AppendNew(DiskCurveLocationTable.TrendChartChannelInfo)));
            ret.AddRange(new HistoryDataQueryAddressProvider(_model.HistoryDataQueryInfo, false).FindAddresses(options,
               parentLocation.AppendNew(DiskCurveLocationTable.HistoryDataQueryInfo)));
            ret.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options,
               parentLocation.AppendNew(DiskCurveLocationTable.DisplaySettings)));
            return ret;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // DiskCurveLocationManager consumes the context's frames to reach the one writable
            // address they point at. options.Replace receives that address with null as its second
            // argument, and whatever Replace returns is passed back unchanged.
            return options.Replace(new DiskCurveLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotSupportedException();
        }
    }
}
