/*
 * Resolves a location inside a data block channel to the data it names. It expects the next frame
 * to be the Collection identity frame followed by an item index. It picks that item from
 * ChannelItemInfoCollection and lets DataBlockChannelItemLocationManager consume the remaining
 * frames. Any other leading frame raises NotRecognizedLocationFrameException.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel
{
    public class DataBlockChannelLocationManager : LocationManager
    {
        private readonly IDataBlockChannelModel _model;

        public DataBlockChannelLocationManager([NotNull] IDataBlockChannelModel model)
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

            // Frames are dequeued, so the context is consumed as navigation goes deeper, and the
            // item manager only sees what follows the index frame.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == DataBlockChannelLocationTable.Collection
                && _model.ChannelItemInfoCollection.Any())
            {
                var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                // The index selects from the list in collection order, matching the index frames
                // built by DataBlockChannelAddressProvider; index 2 selects the third item.
                return new DataBlockChannelItemLocationManager(_model.ChannelItemInfoCollection.ToList()[indexLocationFrame.Index]).TryGetData<object>(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
