/*
 * Code-behind for the data-transfer switch dialog. The constructor builds the XAML controls, and
 * Locate maps five location frames to the register-count, source and destination address controls
 * so a locating request can reach them once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// SwitchDataTransferFunctionView.xaml 的交互逻辑
	/// </summary>
	public partial class SwitchDataTransferFunctionView : UserControl, ILocator
    {
		public SwitchDataTransferFunctionView()
		{
			InitializeComponent();
		}

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// Each key comes from SwitchDataTransferLocationTable and each value is a named
			// element of this view's XAML. The lambda lets the helper build the map when it needs
			// it.
			return LocatingHelper.LocateOnViewLoaded(
				locatingContext,
				token,
				errorCallback,
				this,
				() => new Dictionary<IdentityLocationFrame, FrameworkElement>
					{
                        { SwitchDataTransferLocationTable.RegisterCountAddress, RegisterCountAddress },
						{ SwitchDataTransferLocationTable.AimAddressBit, AimAddressBit },
						{ SwitchDataTransferLocationTable.AimAddressWord, AimAddressWord },
						{ SwitchDataTransferLocationTable.SourceAddressBit, SourceAddressBit },
						{ SwitchDataTransferLocationTable.SourceAddressWord, SourceAddressWord }
					});
		}
	}
}
