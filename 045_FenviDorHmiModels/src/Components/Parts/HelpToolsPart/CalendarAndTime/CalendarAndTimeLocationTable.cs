/*
 * Defines the frames that name a calendar-and-time part's sections in a location path. There are
 * four tab frames and an identity frame for the time zone inside the normal tab.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime
{
    public static class CalendarAndTimeLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            get { return new TabItemLocationFrame("NormalInfo"); }
        }

        [NotNull]
        public static TabItemLocationFrame DynamicGraphInfo
        {
            get { return new TabItemLocationFrame("DynamicGraphInfo"); }
        }

        [NotNull]
        public static TabItemLocationFrame GraphProperty
        {
            get { return new TabItemLocationFrame("GraphProperty"); }
        }

        [NotNull]
        public static TabItemLocationFrame DisplaySetting
        {
            get { return new TabItemLocationFrame("DisplaySetting"); }
        }

        /// <summary>
        /// TimeZone sits one level below NormalInfo, and CalendarAndTimeNormalChecker reports the
        /// time zone error at this frame.
        /// </summary>
        public static IdentityLocationFrame TimeZone
        {
            get { return new IdentityLocationFrame("TimeZone"); }
        }
    }
}
