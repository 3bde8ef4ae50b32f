using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// Date formats for operation logs; the asterisk marks where the chosen separator goes.
    /// </summary>
    public class OperateLogDateFormatCollection : NameValueListBase<DateFormat, string>
    {
        private OperateLogDateFormatCollection()
        {
        }

        public static OperateLogDateFormatCollection Fetch()
        {
            return DataPortal.Fetch<OperateLogDateFormatCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(DateFormat.DDMMYY, "DD*MM*YY"));
            Items.Add(new NameValuePair(DateFormat.MMDDYY, "MM*DD*YY"));
            Items.Add(new NameValuePair(DateFormat.YYMMDD, "YY*MM*DD"));
        }
    }
}
