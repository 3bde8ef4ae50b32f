/*
 * A CSLA name/value list of time formats for history data display: hours and minutes with seconds,
 * hours and minutes alone, and with milliseconds. The labels are fixed pattern strings that are
 * not localized.
 */
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.DataSource
{
    public class TimeFormatCollection : NameValueListBase<HistoryDataTimeFormat, string>
    {
        private TimeFormatCollection()
        {
        }

        public static TimeFormatCollection Fetch()
        {
            return DataPortal.Fetch<TimeFormatCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(HistoryDataTimeFormat.Hour_Min_Second, "HH:MM:SS"));
            Items.Add(new NameValuePair(HistoryDataTimeFormat.Hour_Min, "HH:MM"));
            Items.Add(new NameValuePair(HistoryDataTimeFormat.Hour_Min_Sec_MicSec, "HH:MM:SS:MS"));
        }
    }
}
