/*
 * Resolves a location inside a calendar-and-time part. It reads one tab frame and passes the rest
 * of the context to that section's location manager. It follows the same tab frames that
 * CalendarAndTimeAddressProvider and CalendarAndTimeChecker append. CanLocate answers through the
 * base class's IsLoactionValid.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime
{
    public class CalendarAndTimeLocationManager : LocationManager, ILocationChecker
    {
        private readonly ICalendarAndTimeModel _model;

        public CalendarAndTimeLocationManager([NotNull] ICalendarAndTimeModel model)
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

            // The "as" cast turns a frame of another kind into null, which falls through to the
            // exception below; that exception then carries null instead of the frame that was
            // read.
            var tabItemLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;

            if (tabItemLocationFrame != null)
            {
                if (tabItemLocationFrame == CalendarAndTimeLocationTable.NormalInfo)
                {
                    // The normal-info manager takes no model, because TimeZone, the only frame it
                    // accepts, delivers no data.
                    return new CalendarAndTimeNormalLocationManager().TryGetData(locatingContext, getData);
                }

                if (tabItemLocationFrame == CalendarAndTimeLocationTable.GraphProperty)
                {
                    return new GraphPropertyLocationManager(_model.GraphProperty).TryGetData(locatingContext, getData);
                }

                if (tabItemLocationFrame == CalendarAndTimeLocationTable.DisplaySetting)
                {
                    return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
                }

                if (tabItemLocationFrame == CalendarAndTimeLocationTable.DynamicGraphInfo)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
                }
            }

            // A tab frame that matches none of the four sections also ends here.
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
