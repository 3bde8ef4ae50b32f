/*
 * Resolves a location path inside a data block component to data held by one of its sections.
 * GetDataCore takes the next frame off the LocatingContext and compares it with the
 * DataBlockLocationTable frames. It then passes the remaining context and the getData callback to
 * that section's location manager. The base LocationManager exposes this through TryGetData and
 * GetData, and CanLocate reports the base class's validity check for a path.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart
{
    public class DataBlockLocationManager : LocationManager, ILocationChecker
    {
        private readonly IDataBlockModel _model;

        public DataBlockLocationManager(
            [NotNull] IDataBlockModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeue consumes the frame before delegating, so the section manager sees only the
            // rest of the path. A frame of another type becomes null here, matches nothing and
            // ends in the exception below.
            var frame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (frame == DataBlockLocationTable.DataBlockNormalInfo)
            {
                return new DataBlockNormalLocationManager(_model.DataBlockNormalInfo).TryGetData(locatingContext,
                    getData);
            }
            if (frame == DataBlockLocationTable.DataBlockChannelInfo)
            {
                return new DataBlockChannelLocationManager(_model.DataBlockChannelInfo).TryGetData(locatingContext,
                    getData);
            }
            if (frame == DataBlockLocationTable.DataBlockScaleInfo)
            {
                return new DataBlockScaleLocationManager(_model.DataBlockScaleInfo).TryGetData(locatingContext,
                    getData);
            }
            if (frame == DataBlockLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext,
                    getData);
            }
            // Reached for a null or unknown frame; an unrecognised tab is raised as an exception
            // rather than returned as false.
            throw new NotRecognizedLocationFrameException(frame);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
