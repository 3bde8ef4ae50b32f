/*
 * Holds the local system's time zones, read once when each instance is constructed.
 */
using System;
using System.Collections.ObjectModel;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历时区
    /// </summary>
    public class CalenderTimeZoneInfo
    {
        private ReadOnlyCollection<TimeZoneInfo> m_TimeZoneInfos = TimeZoneInfo.GetSystemTimeZones();
    }
}
