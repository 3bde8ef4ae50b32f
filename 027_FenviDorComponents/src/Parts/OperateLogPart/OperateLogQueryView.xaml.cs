/*
 * Maps location identifiers to this control's named child elements: the operate-log query address
 * fields, the CSV and PDF export panels, and those panels' trigger, register, progress,
 * subdirectory and file-name fields. A locating request can then reach the right element once the
 * view is loaded. The view model forwards locating requests here through its base class, after
 * first taking a leading CSV export frame off the queue.
 */
#region

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Locating;

#endregion

namespace FenviDor.Components.Parts.OperateLogPart
{
	/// <summary>
	/// OperateLogQueryView.xaml 的交互逻辑
	/// </summary>
	public partial class OperateLogQueryView : UserControl, ILocator
	{
		/// <summary>
		/// The named elements used by Locate are created by InitializeComponent, so they exist only
		/// after this call.
		/// </summary>
		public OperateLogQueryView()
		{
			InitializeComponent();
		}

		#region ILocator Members

		/// <summary>
		/// The returned task comes from the helper. The helper is given this control, so it can
		/// wait for the view's Loaded event before resolving frames.
		/// </summary>
		public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
		{
			// The map is built by a factory lambda rather than up front, so the named fields are
			// read only when the helper runs it. Each table key maps to exactly one element. CSV
			// and PDF export have parallel entries, with the PDF ones suffixed PDF.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
			                                                                           {
			                                                                           	{OperateLogQueryLocationTable.RegisterControlAddress, address},
			                                                                           	{OperateLogQueryLocationTable.TriggerBitAddress, triggerBit},
			                                                                           	{OperateLogQueryLocationTable.SearchRegisterAddress, searchRegister},
			                                                                           	{OperateLogQueryLocationTable.ExportCsvInfo, ExportCSV},
			                                                                           	{OperateLogQueryLocationTable.ExportPdfInfo, ExportPDF},
			                                                                           	{
			                                                                           		ExportCSVLocationTable.TriggerRegisterAddress, TriggerRegisterAddress
			                                                                           		},
			                                                                           	{ExportCSVLocationTable.RegisterLocationAddress, RegisterLocationAddress},
			                                                                           	{ExportCSVLocationTable.ExportProgressAddress, ExportProgressAddress},
			                                                                           	{ExportCSVLocationTable.SubDirectoryAddress, SubDirectoryAddress},
			                                                                           	{ExportCSVLocationTable.CustomFileNameAddress, CustomFileNameAddress},
			                                                                           	{
			                                                                           		ExportPDFLocationTable.TriggerRegisterAddressPDF, TriggerRegisterAddressPDF
			                                                                           		},
			                                                                           	{
			                                                                           		ExportPDFLocationTable.RegisterLocationAddressPDF, RegisterLocationAddressPDF
			                                                                           		},
			                                                                           	{ExportPDFLocationTable.ExportProgressAddressPDF, ExportProgressAddressPDF},
			                                                                           	{ExportPDFLocationTable.SubDirectoryAddressPDF, SubDirectoryAddressPDF},
			                                                                           	{ExportPDFLocationTable.CustomFileNameAddressPDF, CustomFileNameAddressPDF}
			                                                                           });
		}

		#endregion
	}
}
