/*
 * Follows a location path through one channel setting one frame at a time and passes the rest of
 * the path to the location manager of the matching part. The current frame is peeked, then either
 * consumed here or left for the line mark or statistic manager, which read that frame themselves.
 * It is consumed here when it names the minimum, the maximum or the min-max pair. Frames this code
 * does not match end in NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    public class SamplingChannelSettingLocationManager : LocationManager
    {
        private readonly ISamplingChannelSetting _model;

        public SamplingChannelSettingLocationManager(ISamplingChannelSetting model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, System.Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            // An empty path addresses the setting itself and counts as found.
            if (!locatingContext.HasFrame) return true;

            var currentFrame = locatingContext.Peek<IdentityLocationFrame>();
            if (currentFrame == TrendChartLocationTable.ChannelMinmum)
            {
                // The frame is consumed before delegating, so the variable manager sees only the
                // frames that follow; a minimum whose VariableType is not Variable has no address
                // and the lookup fails.
                locatingContext.Dequeue<IdentityLocationFrame>();
                return _model.MinValue.VariableType == VariableType.Variable &&
                    new VariableAddressLocationManager(_model.MinValue).TryGetData(locatingContext, getData);
            }
            if (currentFrame == TrendChartLocationTable.ChannelMaxmum)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return _model.MaxValue.VariableType == VariableType.Variable &&
                    new VariableAddressLocationManager(_model.MaxValue).TryGetData(locatingContext, getData);
            }
            if (currentFrame == TrendChartLocationTable.DynamicLineColorAddress)
            {
                // The frame is not consumed here; the line mark manager reads it itself.
                return _model.IsLineMark && new DynamicLineProjectionLocationManager(_model.LineMarkSetting).TryGetData(locatingContext, getData);
            }
            if (currentFrame == TrendChartLocationTable.MinValueAddress ||
                currentFrame == TrendChartLocationTable.MaxValueAddress)
            {
                // When UseStatistics is false this branch returns nothing, none of the later tests
                // match these frames, and control reaches the throw below.
                if (_model.UseStatistics)
                    return new SamplingChannelStatisticLocationManager(_model.StatisticSetting).TryGetData(locatingContext, getData);
            }
            if (currentFrame == TrendChartLocationTable.ChannelMinMax)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                // ChannelMinMax must be the last frame: the lookup succeeds only when no frame
                // follows it.
                return !locatingContext.HasFrame;
            }

            throw new NotRecognizedLocationFrameException(currentFrame);
        }
    }
}
