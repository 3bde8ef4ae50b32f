/*
 * Resolves a location path inside a trend chart channel item, so tools can reach the object that
 * the path points to. It takes one identity frame off the locating context and picks the matching
 * member: the maximum or minimum data, the dynamic line color address, or a statistics address.
 * Remaining frames go to a nested DataLocationManager or AddressLocationManager. When the target
 * is reached, the object is handed to getData. The result is false when the member is missing or
 * its feature is off. A frame it does not know throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    public class TrendChartChannelItemLocationManager : Models.Locating.LocationManager
    {
        private readonly ITrendChartChannelItemModel _model;

        public TrendChartChannelItemLocationManager([NotNull] ITrendChartChannelItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Returns whether the path points at something that currently exists. getData, when given,
        /// receives the object that was found.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // An empty path refers to the item itself, which always exists. This returns true
            // without invoking getData.
            if (!locatingContext.HasFrame)
            {
                return true;
            }
            // Dequeue removes the frame, so any nested manager sees only the rest of the path.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identityLocationFrame == TrendChartLocationTable.ChannelMaxmum)
            {
                if (_model.Maximun == null)
                {
                    return false;
                }
                // A variable limit can lead further into its data. A constant has nothing below
                // it, so only the item's IsUse flag decides the result and getData is not called.
                if (_model.Maximun.Type == NumberType.Variable)
                {
                    // The nested lookup runs before IsUse is tested, so a lookup into an unused
                    // item still walks the data but returns false.
                    return new DataLocationManager(_model.Maximun).TryGetData<object>(locatingContext, getData) && _model.IsUse;
                }
                else
                {
                    return _model.IsUse;
                }
            }

            if (identityLocationFrame == TrendChartLocationTable.ChannelMinmum)
            {
                if (_model.Minimun == null)
                {
                    return false;
                }
                if (_model.Minimun.Type == NumberType.Variable)
                {
                    return new DataLocationManager(_model.Minimun).TryGetData<object>(locatingContext, getData) && _model.IsUse;
                }
                else
                {
                    return _model.IsUse;
                }
            }

            if (identityLocationFrame == TrendChartLocationTable.DynamicLineColorAddress)
            {
                // Uses the same three flags as the address provider, so only a dynamic color
                // address that is currently listed can be located.
                if (_model.IsUse && _model.IsLine && _model.UseDynamicLineColor)
                {
                    // If this frame was the last one, the address itself is the target and is
                    // passed to getData.
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.DynamicLineColorAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.DynamicLineColorAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }

            if (identityLocationFrame == TrendChartLocationTable.MinValueAddress)
            {
                // Statistics addresses depend only on UseStatistics here. IsUse is not consulted.
                if (_model.UseStatistics)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.MinValueAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.MinValueAddress).TryGetData<object>(locatingContext, getData);
                }
                else
                {
                    return false;
                }
            }

            if (identityLocationFrame == TrendChartLocationTable.MaxValueAddress)
            {
                if (_model.UseStatistics)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.MaxValueAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.MaxValueAddress).TryGetData<object>(locatingContext, getData);
                }
                else
                {
                    return false;
                }
            }

            // Any frame not handled above is not part of a channel item's layout.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
