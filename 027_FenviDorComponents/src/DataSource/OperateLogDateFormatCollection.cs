/*
 * A CSLA name/value list of the three operate-log date orders. Their texts are fixed pattern
 * labels and are not localized.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.Components.DataSource
{
    public class OperateLogDateFormatCollection : NameValueListBase<DateFormat, string>
    {
        private OperateLogDateFormatCollection()
        {
        }

        public static OperateLogDateFormatCollection Fetch()
        {
            return DataPortal.Fetch<OperateLogDateFormatCollection>();
        }

        /// <summary>
        /// DataPortal reaches this private method by reflection, so it carries the implicit-use
        /// marker to show that it is called even though no code calls it directly.
        /// </summary>
        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(DateFormat.Date_Month_Year, "DD*MM*YY"));
            Items.Add(new NameValuePair(DateFormat.Month_Date_Year, "MM*DD*YY"));
            Items.Add(new NameValuePair(DateFormat.Year_Month_Date, "YY*MM*DD"));
        }
    }
}
