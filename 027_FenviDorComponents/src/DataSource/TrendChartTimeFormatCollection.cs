/*
 * A CSLA name/value list of the three trend chart time-axis formats: hours and minutes, hours with
 * minutes and seconds, and minutes with seconds. The labels are fixed, not localized.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.TrendChartPart;

namespace FenviDor.Components.DataSource
{
    public class TrendChartTimeFormatCollection : NameValueListBase<TrendChartTimeFormat, string>
    {
        private TrendChartTimeFormatCollection()
        {
        }

        public static TrendChartTimeFormatCollection Fetch()
        {
            return DataPortal.Fetch<TrendChartTimeFormatCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TrendChartTimeFormat.Hour_Min, "HH:MM"));
            Items.Add(new NameValuePair(TrendChartTimeFormat.Hour_Min_Sec, "HH:MM:SS"));
            Items.Add(new NameValuePair(TrendChartTimeFormat.Min_Sec, "MM:SS"));
        }
    }
}
