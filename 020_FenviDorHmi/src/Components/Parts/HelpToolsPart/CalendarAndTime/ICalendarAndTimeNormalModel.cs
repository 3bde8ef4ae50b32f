
/*
 * Holds only a time zone id string for the calendar and time part.
 */
namespace FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime {
    public interface ICalendarAndTimeNormalModel {
        string TimeZoneId { get; }
    }
}
