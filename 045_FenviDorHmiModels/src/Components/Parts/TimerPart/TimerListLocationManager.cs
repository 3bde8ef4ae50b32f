/*
 * Follows a location path into a timer list. It expects the TimerList frame, then an index frame,
 * and hands the rest of the path to TimerItemLocationManager for the timer at that index. Any
 * other first frame throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using System.Linq;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Window;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    public class TimerListLocationManager : LocationManager
    {
        private readonly ITimerListModel _model;

        public TimerListLocationManager([NotNull] ITimerListModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Frames are consumed in order. After this frame and the index frame, only the path
            // inside the timer remains in the context.
            var commandLocation = locatingContext.Dequeue();
            if ((IdentityLocationFrame)commandLocation == WindowLocationTable.ProperitesTable.TimerLocation.TimerList)
            {
                // Timers must be non-null here, and the index must lie inside the list. For the
                // path TimerList, index 1, the second timer is used.
                var items = _model.Timers.ToList();
                var indexLocationFrame =
                    locatingContext.Dequeue<IndexLocationFrame>();

                return new TimerItemLocationManager(items[indexLocationFrame.Index]).TryGetData(locatingContext,
                     getData);
            }

            throw new NotRecognizedLocationFrameException(commandLocation);
        }
    }
}
