/*
 * Resolves a path of locating frames inside a trend chart's channel settings to a value.
 * GetDataCore takes the next identity frame and yields the data source id or the hidden-channel
 * address, or descends by index into one channel item. Remaining frames are handed to the address
 * or channel-item location manager, and any other frame throws
 * NotRecognizedLocationFrameException.
 */
#region

using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    public class TrendChartChannelLocationManager : LocationManager
    {
        private readonly ITrendChartChannelModel _model;

        public TrendChartChannelLocationManager([NotNull] ITrendChartChannelModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            _model = model;
        }

        /// <summary>
        /// getData receives the located value when it is given; when it is null, the return value
        /// alone reports whether the path resolves.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == TrendChartLocationTable.DataSourceIdProperty)
            {
                if (getData != null)
                {
                    getData.Invoke(_model.DataSourceId);
                }
                return true;
            }
            if (locationFrame == TrendChartLocationTable.ChannelHiddenAddress)
            {
                // The hidden address is reachable only while the hidden register is in use;
                // otherwise the path does not resolve and false is returned.
                if (_model.UseHiddenReg)
                {
                    // With no frames left, the whole address is the target; further frames point
                    // inside it.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData.Invoke(_model.ChannelHiddenAddress);
                        }
                        return true;
                    }
                    var addressLocationManager = new AddressLocationManager(_model.ChannelHiddenAddress);
                    return addressLocationManager.TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (locationFrame == TrendChartLocationTable.ChannelSettingsInfo)
            {
                // The active channel group is the one whose DataSourceId equals the model's
                // DataSourceSeqId. If there is no such group, no items, or no index frame, the
                // path counts as resolved but getData is not called.
                var dataSourcelChannelModel =
                    _model.DataSourceChannelInfoCollection?.FirstOrDefault(
                        t => t.DataSourceId == _model.DataSourceSeqId);
                if (dataSourcelChannelModel == null)
                {
                    return true;
                }
                var list = dataSourcelChannelModel.ChannelItemInfoCollection.ToList();
                if (list.Any())
                {
                    if (locatingContext.HasFrame)
                    {
                        var frame = locatingContext.Dequeue<IndexLocationFrame>();
                        // The index frame is used directly, so an index outside the list throws
                        // ArgumentOutOfRangeException.
                        var channelItemModel = list[frame.Index];
                        var trendChartChannelItemLocationManager = new TrendChartChannelItemLocationManager(channelItemModel);
                        return trendChartChannelItemLocationManager.TryGetData(locatingContext, getData);
                    }
                        return true;
                }
                    return true;
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
