/*
 * Resolves a location path to one value inside an XY chart channel setting. GetDataCore takes the
 * next frame from the context. For the X or Y address, it returns the address itself when no
 * frames remain, or passes the rest of the path to AddressLocationManager. For the four range
 * frames, it delegates to NumberLocationManager. The optional getData callback receives the value
 * that was found, so a call without it only tests whether the path resolves.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting
{
    /// <summary>
    /// <see cref="IChannelSettingModel"/>の<see cref="ILocationManager"/>の実装です。
    /// </summary>
    public class ChannelSettingLocationManager : LocationManager
    {
        private readonly IChannelSettingModel _model;

        /// <summary>
        /// <see cref="ChannelSettingLocationManager"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">対象データです。</param>
        public ChannelSettingLocationManager([NotNull] IChannelSettingModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        /// <inheritdoc />
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            // Dequeue removes the frame from the context, so a nested manager sees only the frames
            // that follow it.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
            // With no frames left, the address itself is the target. Otherwise the remaining
            // frames point into the address. Both branches return, so control never falls through
            // to the Y check.
            if (frame == XYChartChannelLocationTable.XAddress)
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(_model.XAddress);
                    return true;
                }
                else
                    return new AddressLocationManager(_model.XAddress).TryGetData(locatingContext, getData);
            if (frame == XYChartChannelLocationTable.YAddress)
                if (_model.UseYAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.YAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.YAddress).TryGetData(locatingContext, getData);
                }
                else
                    return false;
            // The range frames always delegate, even when no frames remain. NumberLocationManager
            // decides what the rest of the path means.
            if (frame == XYChartChannelLocationTable.XMinimum)
                return new NumberLocationManager(_model.XMinimum).TryGetData(locatingContext, getData);
            if (frame == XYChartChannelLocationTable.XMaximum)
                return new NumberLocationManager(_model.XMaximum).TryGetData(locatingContext, getData);
            if (frame == XYChartChannelLocationTable.YMinimum)
                return new NumberLocationManager(_model.YMinimum).TryGetData(locatingContext, getData);
            if (frame == XYChartChannelLocationTable.YMaximum)
                return new NumberLocationManager(_model.YMaximum).TryGetData(locatingContext, getData);
            // Any frame other than the six handled above is treated as a path this setting cannot
            // resolve.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
