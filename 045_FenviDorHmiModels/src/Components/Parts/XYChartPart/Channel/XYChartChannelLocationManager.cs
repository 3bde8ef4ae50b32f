/*
 * Resolves a location path inside an XY chart channel by consuming frames from the locating
 * context. It expects the ChannelSettingInfos frame followed by an index frame, then hands the
 * rest of the path to the ChannelSettingLocationManager of the entry at that index.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel
{
    public class XYChartChannelLocationManager : LocationManager
    {
        private readonly IXYChartChannelModel _model;

        public XYChartChannelLocationManager([NotNull]IXYChartChannelModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        #region Protected

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // Any other first frame is not part of a channel and raises
            // NotRecognizedLocationFrameException.
            if (nextFrame == XYChartChannelLocationTable.ChannelSettingInfos)
            {
                if (_model.ChannelSettingInfos.Any())
                {
                    var index = locatingContext.Dequeue<IndexLocationFrame>();
                    // An index past the end yields false rather than an exception, for example
                    // index 3 when only three settings exist. An empty list also yields false, and
                    // in that case the index frame is left unread in the context.
                    if(_model.ChannelSettingInfos.ToList().Count > index.Index)
                        return new ChannelSettingLocationManager(_model.ChannelSettingInfos.ToList()[index.Index]).TryGetData(locatingContext, getData);
                }
                return false;
            }
            throw new NotRecognizedLocationFrameException(nextFrame);
        }

        #endregion
    }
}
