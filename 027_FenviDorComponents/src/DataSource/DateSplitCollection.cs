/*
 * Lists the three date separators, each labelled with its own character, through the Csla data
 * portal.
 */
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.DataSource
{
    public class DateSplitCollection : NameValueListBase<HistoryDataDateTimeSplit, string>
    {
        private DateSplitCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static DateSplitCollection Fetch()
        {
            return DataPortal.Fetch<DateSplitCollection>();
        }
        private void DataPortal_Fetch()
        {
            // The labels are the literal characters, so they need no resource lookup and stay the
            // same in every UI language.
            Items.Add(new NameValuePair(HistoryDataDateTimeSplit.Slash, "/"));
            Items.Add(new NameValuePair(HistoryDataDateTimeSplit.Line, "-"));
            Items.Add(new NameValuePair(HistoryDataDateTimeSplit.Dot, "."));
        }
    }
}
