/*
 * Resolves a location path to one of the cursor window model's addresses. The first frame picks
 * the address. If it was the last frame, the address itself goes to the callback; otherwise the
 * remaining frames are handed to an AddressLocationManager over that address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    public class TrendChartCursorWindowManager : Locating.LocationManager
    {
        private readonly ITrendChartCursorWindowModel _model;

        public TrendChartCursorWindowManager([NotNull]ITrendChartCursorWindowModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore([NotNull]LocatingContext locatingContext, Action<object> getData = null)
        {
            // Consumes exactly one frame. A frame matching neither table entry throws
            // NotRecognizedLocationFrameException instead of returning false.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if(frame == TrendChartLocationTable.CursorVisibility) 
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(_model.CursorVisibility);
                    return true;
                }
                return new AddressLocationManager(_model.CursorVisibility).TryGetData(locatingContext, getData);
            }
            if (frame == TrendChartLocationTable.CursorDataArea)
            {
                // The data area resolves only while the cursor is on, and returns false otherwise,
                // whereas the visibility address resolves in either state.
                if (_model.IsUseCursor)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.CursorDataArea);
                        return true;
                    }
                    return new AddressLocationManager(_model.CursorDataArea).TryGetData(locatingContext, getData);
                }
                return false;
            }
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
