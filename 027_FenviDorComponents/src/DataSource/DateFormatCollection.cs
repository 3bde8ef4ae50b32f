/*
 * Lists the three history-data date orders with fixed pattern labels, built on each Fetch through
 * the Csla data portal.
 */
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.DataSource
{
    public class DateFormatCollection : NameValueListBase<HistoryDataDateFormat, string>
    {
        private DateFormatCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static DateFormatCollection Fetch()
        {
            return DataPortal.Fetch<DateFormatCollection>();
        }
        private void DataPortal_Fetch()
        {
            // The labels are literal patterns, not resources, so they are not localized and stay
            // the same in every UI language.
            Items.Add(new NameValuePair(HistoryDataDateFormat.Date_Month_Year, "DD*MM*YY"));
            Items.Add(new NameValuePair(HistoryDataDateFormat.Month_Date_Year, "MM*DD*YY"));
            Items.Add(new NameValuePair(HistoryDataDateFormat.Year_Month_Date, "YY*MM*DD"));
        }
    }
}
