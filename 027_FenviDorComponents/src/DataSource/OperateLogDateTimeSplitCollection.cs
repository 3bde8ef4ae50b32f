/*
 * A CSLA name/value list of the three operate-log date separators. Each is shown as the literal
 * character it stands for, in the fixed order dot, dash, slash.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.Components.DataSource
{
    public class OperateLogDateTimeSplitCollection : NameValueListBase<DateTimeSplit, string>
    {
        private OperateLogDateTimeSplitCollection()
        {
        }

        public static OperateLogDateTimeSplitCollection Fetch()
        {
            return DataPortal.Fetch<OperateLogDateTimeSplitCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(DateTimeSplit.Dot, "."));
            Items.Add(new NameValuePair(DateTimeSplit.Line, "-"));
            Items.Add(new NameValuePair(DateTimeSplit.Slash, "/"));
        }
    }
}
