/*
 * Resolves a location inside a zoom: it reads one frame from the locating context to choose the
 * gain or the offset variable, then passes the rest of the context to that variable's own location
 * manager.
 */
using System;
using Torvoto.Core;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom
{
    public class ZoomLocationManager : Locating.LocationManager
    {
        private readonly Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom _model;

        public ZoomLocationManager(Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Dequeue consumes this frame, so the variable manager sees only the frames after it.
            var nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (nextFrame == NumericCharNumericSetLocationTable.GainValue)
            {
                return new Hmi.Models.Components.Common.Variable.VariableAddressLocationManager(_model.GainValue).TryGetData<object>(locatingContext, getData);
            }
            if (nextFrame == NumericCharNumericSetLocationTable.OffsetValue)
            {
                return new Hmi.Models.Components.Common.Variable.VariableAddressLocationManager(_model.OffsetValue).TryGetData<object>(locatingContext, getData);
            }
            // A frame other than GainValue or OffsetValue ends the lookup with an exception and
            // does not return false.
            throw new NotRecognizedLocationFrameException(nextFrame);
        }
    }
}
