/*
 * Resolves a location path inside one timer item by taking the next tab frame from the locating
 * context. It then hands the rest of the path to the location manager for the matching sub-model:
 * the function info or the trigger-and-break info. Frames are compared with the shared static
 * frames in TimerPartLocationTable, so callers must build paths from those same instances.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    public class TimerItemLocationManager : LocationManager
    {
        private readonly ITimerItemModel _model;

        public TimerItemLocationManager([NotNull] ITimerItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The "as" cast turns a frame of another type into null instead of throwing an
            // InvalidCastException, and the frame is consumed from the context either way.
            var frame = locatingContext.Dequeue() as TabItemLocationFrame;

            if (frame == TimerPartLocationTable.TimerFunctionInfo)
            {
                // A new sub-manager is created for each lookup and receives the context with this
                // frame already removed, so it reads the frames that follow.
                return new TimerFunctionLocationManager(_model.TimerFunctionInfo).TryGetData(locatingContext, getData);
            }

            if (frame == TimerPartLocationTable.TimerTriggerAndBreakInfo)
            {
                return
                    new TimerTriggerAndBreakLocationManager(_model.TimerTriggerAndBreakInfo).TryGetData(locatingContext,
                                                                                                        getData);
            }

            // Any frame other than the two table tabs ends here with an exception rather than a
            // false result.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
