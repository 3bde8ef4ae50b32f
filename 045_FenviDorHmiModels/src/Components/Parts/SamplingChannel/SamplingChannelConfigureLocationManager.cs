/*
 * Resolves a location path inside one channel configuration by handing the remaining frames to the
 * location manager of the channel's setting.
 */
using System;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    public class SamplingChannelConfigureLocationManager : LocationManager
    {
        private readonly ISamplingChannelConfigure _model;

        public SamplingChannelConfigureLocationManager(ISamplingChannelConfigure model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, System.Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            // With no frames left, the location points at this configuration itself, so the lookup
            // succeeds.
            if (!locatingContext.HasFrame) return true;

            // Any remaining frame belongs to the channel setting; an unused channel has none, so
            // the lookup fails without touching ChannelSetting, which is null for an unused
            // channel loaded from a DTO.
            return _model.IsUse && new SamplingChannelSettingLocationManager(_model.ChannelSetting).TryGetData(locatingContext, getData);
        }
    }
}
