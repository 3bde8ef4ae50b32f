/*
 * Resolves a location path inside an IBarExtensionalModel to the data it names. GetDataCore takes
 * the first frame off the locating context and picks the matching data model: top bound, bottom
 * bound, block value or block error value. It then passes the rest of the context to a
 * DataLocationManager for that model, which resolves the remaining frames.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional
{
    public class BarExtensionalLocationManager : LocationManager
    {
        private readonly IBarExtensionalModel _model;

        public BarExtensionalLocationManager([NotNull] IBarExtensionalModel model)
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

            // Dequeue removes the frame, so the nested manager sees only the frames below this
            // part. A frame that matches none of the four table entries ends in
            // NotRecognizedLocationFrameException.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == BarExtensionalLocationTable.TopBound)
            {
                return new DataLocationManager(_model.TopBound).TryGetData<object>(locatingContext, getData);
            }

            if (frame == BarExtensionalLocationTable.BottomBound)
            {
                return new DataLocationManager(_model.BottomBound).TryGetData<object>(locatingContext, getData);
            }

            if (frame == BarExtensionalLocationTable.BlockErrorValue)
            {
                return new DataLocationManager(_model.BlockErrorValue).TryGetData<object>(locatingContext, getData);
            }

            if (frame == BarExtensionalLocationTable.BlockValue)
            {
                return new DataLocationManager(_model.BlockValue).TryGetData<object>(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
