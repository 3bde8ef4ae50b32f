/*
 * Accepts the one location inside the normal tab, the time zone frame, without delivering any
 * data.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime
{
    public class CalendarAndTimeNormalLocationManager : LocationManager
    {
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var timeZone = locatingContext.Dequeue<IdentityLocationFrame>();

            if (timeZone == CalendarAndTimeLocationTable.TimeZone)
            {
                // getData is never called, so the lookup succeeds but no object is handed back.
                // Any other frame throws.
                return true;
            }
            throw new NotRecognizedLocationFrameException(timeZone);
        }
    }
}
