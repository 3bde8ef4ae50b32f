/*
 * Checks the normal settings of a calendar-and-time part, and reports an error when the chosen
 * time zone id is not one that the running system lists.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime
{
    public class CalendarAndTimeNormalChecker : IChecker
    {
        private readonly ICalendarAndTimeNormalModel _model;

        public CalendarAndTimeNormalChecker([NotNull] ICalendarAndTimeNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // All is true when no system zone has that exact Id. The string comparison is
            // case-sensitive, so an id that differs only in letter case counts as missing. The
            // result depends on the machine's zone list.
            if (TimeZoneInfo.GetSystemTimeZones().All(timeZone => timeZone.Id != _model.TimeZoneId))
            {
                ruleContext.AddErrorResult(TimeZoneNotExsit, parentLocation.AppendNew(CalendarAndTimeLocationTable.TimeZone));
            }
        }

        /// <summary>
        /// The message text is parsed through StringParser from a resource key each time it is
        /// read.
        /// </summary>
        public static string TimeZoneNotExsit
        {
            get { return StringParser.Parse("${res:HMI_Calendar_TimeZone}"); }
        }
    }
}
