/*
 * Supplies the three history-data alignments as a localized key and label list. Fetch goes through
 * the Csla data portal, which calls the private DataPortal_Fetch on a new instance to fill it.
 */
using Csla;
using FenviDor.Components.Parts.HistoryDataPart;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class AlignmentCollection : NameValueListBase<HistoryDataAlignment, string>
    {
        private AlignmentCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static AlignmentCollection Fetch()
        {
            return DataPortal.Fetch<AlignmentCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Items is the underlying list, so adding to it bypasses the read-only guard. Center
            // comes first, then Left, then Right, and the list keeps that order.
            Items.Add(new NameValuePair(HistoryDataAlignment.Center,
                StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Center}")));
            Items.Add(new NameValuePair(HistoryDataAlignment.Left,
                 StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Left}")));
            Items.Add(new NameValuePair(HistoryDataAlignment.Right,
                 StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Right}")));
        }
    }
}
