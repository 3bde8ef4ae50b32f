/*
 * Code-behind for the general formula settings view. It focuses the HMI name text box once that
 * box has loaded. It also implements ILocator, so a locating request can be resolved to a control
 * in this view: Locate passes LocatingHelper a callback that builds the map from each location
 * frame to the control it denotes.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Locating;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// FormulaNormalView.xaml 的交互逻辑
	/// </summary>
	public partial class FormulaNormalView : ILocator
	{
		public FormulaNormalView()
		{
			this.InitializeComponent();
		}

		private void txtHMIName_Loaded(object sender, RoutedEventArgs e)
		{
			txtHMIName.Focus();
		}

		public Task Locate(LocatingContext locatingContext,
		                   CancellationToken token, System.Action<Error> errorCallback)
		{
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
			{
				return new Dictionary<IdentityLocationFrame, FrameworkElement>()
				{ 
					{FormulaNormalLocationTable.ExternalAddress,this.ExternalAddress},
					{FormulaNormalLocationTable.AllAddress,this.AllFormulaAddress},
					{FormulaNormalLocationTable.CurrentAddress,this.CurrentFormulaAddress},
					{FormulaNormalLocationTable.OperationAddress,this.OperationAddress},
					{FormulaNormalLocationTable.Initialization,this.OperationAddress}
				};
			});
		}
	}
}
