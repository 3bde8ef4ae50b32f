/*
 * WPF user control that asks its element dg to update its layout once the control has loaded. For
 * locating, it hands itself to LocatingHelper.LocateOnViewLoaded together with a factory for the
 * frame-to-element map.
 */
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;

namespace FenviDor.HMI.HMISetting
{
	/// <summary>
	/// Interaction logic for ServiceSettingsView.xaml
	/// </summary>
	public partial class ServiceSettingsView : UserControl ,ILocator
	{
		public ServiceSettingsView()
		{
			InitializeComponent();
			Loaded += new RoutedEventHandler(ServiceSettingsView_Loaded);
		}

		private void ServiceSettingsView_Loaded(object sender, RoutedEventArgs e)
		{
			dg.UpdateLayout();
		}

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// The factory builds a new, empty map of identity frames to elements on each call.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>());
		}
	}
}
