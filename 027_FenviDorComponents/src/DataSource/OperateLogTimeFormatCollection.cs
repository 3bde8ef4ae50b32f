/*
 * A CSLA name/value list of the three operate-log time formats. The fixed, unlocalized labels
 * cover hours and minutes, with seconds and with milliseconds, in that order.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.Components.DataSource
{
    public class OperateLogTimeFormatCollection : NameValueListBase<TimeFormat, string>
    {
        private OperateLogTimeFormatCollection()
        {
        }

        public static OperateLogTimeFormatCollection Fetch()
        {
            return DataPortal.Fetch<OperateLogTimeFormatCollection>();
        }

        /// <summary>
        /// DataPortal calls this private method by reflection, which is why it carries the
        /// implicit-use marker.
        /// </summary>
        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TimeFormat.Hour_Min_Second, "HH:MM:SS"));
            Items.Add(new NameValuePair(TimeFormat.Hour_Min, "HH:MM"));
            Items.Add(new NameValuePair(TimeFormat.Hour_Min_Second_Millisecond, "HH:MM:SS:MS"));
        }
    }
}
