/*
 * Code-behind for the editor dialog view; on the message loop, Locate registers a handler that
 * forwards locating to the view model's AddressView once the view has loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Services;

namespace FenviDor.Hmi.Address.Editor
{
	/// <summary>
	///   AddressEditorPopupView.xaml 的交互逻辑
	/// </summary>
	public partial class AddressEditorPopupView : UserControl, ILocator
	{
		public AddressEditorPopupView()
		{
			InitializeComponent();
		}

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// If DataContext is not an AddressEditorPopupViewModel, the returned task completes
			// without locating anything.
			var dataContext = DataContext as AddressEditorPopupViewModel;
			return Fs.MessageLoop.InvokeAsync(() =>
			{
				if (dataContext == null)
				{
					return;
				}

				// The returned task ends once the load handler is registered, not when the inner
				// Locate finishes.
				Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e) => { dataContext.AddressView.Locate(locatingContext, token, errorCallback); });
			});
		}
	}
}
