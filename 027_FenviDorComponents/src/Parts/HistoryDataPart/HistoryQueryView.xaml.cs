/*
 * User control code-behind for the history query tab that supports locating by mapping sixteen
 * location frames to its named controls. Six come from the history-data table, five are for CSV
 * export and five are for PDF export. Apart from that mapping, the view only loads its XAML.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// HistoryQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryQueryView : UserControl, ILocator
    {
        public HistoryQueryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the helper's task directly; the token and error callback are passed through
        /// unchanged.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Asynchronous.Error> errorCallback)
        {
            // The map is created only when LocateOnViewLoaded invokes the lambda, and a repeated
            // key in the initializer would throw ArgumentException at that point, so each frame
            // must appear once.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {HistoryDataLocationTable.RegisterSearchAddress,address},
                    {HistoryDataLocationTable.SearchTriggerAddress,SearchTriggerAddress},
                    {HistoryDataLocationTable.SearchRegisterAddress,SearchRegisterAddress},
                    {HistoryDataLocationTable.ExportCSV,ExportCSV},
                    {HistoryDataLocationTable.ExportPDF,ExportPDF},
                    {HistoryDataLocationTable.SearchChannelAddress, SearchChannelAddress},
                    {ExportCSVLocationTable.TriggerRegisterAddress,TriggerRegisterAddress},
                    {ExportCSVLocationTable.RegisterLocationAddress,RegisterLocationAddress},
                    {ExportCSVLocationTable.ExportProgressAddress,ExportProgressAddress},
                    {ExportCSVLocationTable.SubDirectoryAddress,SubDirectoryAddress},
                    {ExportCSVLocationTable.CustomFileNameAddress,CustomFileNameAddress},
                    {ExportPDFLocationTable.TriggerRegisterAddressPDF,TriggerRegisterAddressPDF},
                    {ExportPDFLocationTable.RegisterLocationAddressPDF,RegisterLocationAddressPDF},
                    {ExportPDFLocationTable.ExportProgressAddressPDF,ExportProgressAddressPDF},
                    {ExportPDFLocationTable.SubDirectoryAddressPDF,SubDirectoryAddressPDF},
                    {ExportPDFLocationTable.CustomFileNameAddressPDF,CustomFileNameAddressPDF},
                });
        }
    }
}
