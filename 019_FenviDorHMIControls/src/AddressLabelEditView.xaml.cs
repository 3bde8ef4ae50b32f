/*
 * Hosts the address-label edit form and lets the locating system find its controls. Locate hands
 * control to LocatingHelper, which waits until this view has loaded and then uses a map from the
 * address-label location frame to the Address element.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Caliburn.Micro;

using Csla.Core;

using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.Controls
{
	/// <summary>
	/// AddressLabelEditView.xaml 的交互逻辑
	/// </summary>
	public partial class AddressLabelEditView : UserControl, ILocator
	{
		public AddressLabelEditView()
		{
			this.InitializeComponent();
		}

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			return LocatingHelper.LocateOnViewLoaded(
				 locatingContext,
				 token,
				 errorCallback,
				 this,
				 () => new Dictionary<IdentityLocationFrame, FrameworkElement>
				 {
					 { AddressLabelLocationTable.Address, Address }
				 });
		}
	}
}
