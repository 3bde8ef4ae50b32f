/*
 * Resolves a location inside one data block channel item to the value it names. GetDataCore takes
 * the next frame from the context and matches it against DataBlockChannelLocationTable. The
 * samples-count and start addresses are returned directly when no frames remain, and otherwise go
 * to AddressLocationManager. Minimum and maximum always go to NumberLocationManager. No enable
 * flag decides whether a frame applies here.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem
{
    public class DataBlockChannelItemLocationManager : LocationManager
    {
        private readonly IDataBlockChannelItemModel _model;

        public DataBlockChannelItemLocationManager([NotNull] IDataBlockChannelItemModel model)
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
            // Dequeue uses up this frame, so nested managers see only the frames after it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == DataBlockChannelLocationTable.SamplesCount)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.SamplesCount);
                    }
                    return true;
                }
                // Frames that remain, such as a part of the address, are resolved against
                // _model.SamplesCount by the address manager.
                return new AddressLocationManager(_model.SamplesCount).TryGetData(locatingContext, getData);
            }
            if (frame == DataBlockChannelLocationTable.StartAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.StartAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.StartAddress).TryGetData(locatingContext, getData);
            }
            if (frame == DataBlockChannelLocationTable.Minimum)
            {
                // Minimum and Maximum are never returned at this depth; the number manager always
                // receives the remaining frames.
                return new NumberLocationManager(_model.Minimum).TryGetData(locatingContext, getData);
            }
            if (frame == DataBlockChannelLocationTable.Maximum)
            {
                return new NumberLocationManager(_model.Maximum).TryGetData(locatingContext, getData);
            }
            // An unknown frame is treated as an error, not as a false result.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
