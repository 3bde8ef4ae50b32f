/*
 * Static entry points, several registered as named services, that open the address-label library
 * dialog through the window manager, either to manage labels or to pick one. Selector variants
 * filter by address type or by a filter case and can preselect a label by ID. They return the
 * selected label only when the dialog result is true, and null otherwise. Two opening paths also
 * start a one-second timer whose handler shows a wait dialog for library loading. Locate shows the
 * dialog asynchronously and passes the locating work to its view model.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;


using Caliburn.Micro;

using Csla;

using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls
{
	public class AddressLabelService
	{
		public static IProgressMonitor OpenLibWaitDialog = null;
		/// <summary>
		/// OpenAddressLabelManager and OpenAddressLabelSelectorAndLocate attach the handler and
		/// start this timer before their modal dialog opens.
		/// </summary>
		public static System.Timers.Timer OpenLibTimer = new System.Timers.Timer(1000);

		private static void OnTimedEvent(object source, ElapsedEventArgs e)
		{
			OpenLibWaitDialog = null;
			using (OpenLibWaitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:LoadProject_LoadingAddressLibraryTaskName}"), false, false))
			{
				// The handler unsubscribes itself and stops the timer, so the timer does not tick
				// again after this.
				OpenLibTimer.Elapsed -= OnTimedEvent;
				OpenLibTimer.Stop();

				OpenLibWaitDialog.Progress = Double.NaN;

				Thread.Sleep(1000000);
			}
		}

		[Service("OpenAddressLabelManager")]
		public static void OpenAddressLabelManager()
		{
			OpenLibTimer.Elapsed += OnTimedEvent;
			OpenLibTimer.Start();

			var hostViewModel = new AddressLabelViewModel(false);
			var windowManager = IoC.Get<IWindowManager>();
			// With IsShowOK false the library opens for browsing only, and the dialog result is
			// ignored.
			hostViewModel.IsShowOK = false;
			windowManager.ShowDialog(hostViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
		}

		[Service("OpenAddressLabelSelector")]
		public static AddressLabelInfo OpenAddressLabelSelector(AddressType type)
		{
			var hostViewModel = new AddressLabelViewModel(type, false);
			var windowManager = IoC.Get<IWindowManager>();
			hostViewModel.IsShowOK = true;
			var result = windowManager.ShowDialog(hostViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
			if (result == true)
			{
				return hostViewModel.SelectedItem;
			}
			else
			{
				return null;
			}
		}

		public static AddressLabelInfo OpenAddressLabelSelectorAndLocate(AddressType type, Guid labelID)
		{
			OpenLibTimer.Elapsed += OnTimedEvent;
			OpenLibTimer.Start();

			var hostViewModel = new AddressLabelViewModel(type, false);
			var windowManager = IoC.Get<IWindowManager>();
			hostViewModel.IsShowOK = true;
			// FirstOrDefault leaves SelectedItem null when no label has the given ID, so the
			// dialog then opens with no preselection.
			hostViewModel.SelectedItem = hostViewModel.Model.AddressLabels.FirstOrDefault(t => t.Id == labelID);
			var result = windowManager.ShowDialog(hostViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
			if (result == true)
			{
				return hostViewModel.SelectedItem;
			}
			else
			{
				return null;
			}
		}

		public static AddressLabelInfo OpenAddressLabelSelectorByCase(AddressLabelFilterCase filterCase)
		{
			var hostViewModel = new AddressLabelViewModel(filterCase, false);
			var windowManager = IoC.Get<IWindowManager>();
			hostViewModel.IsShowOK = true;
			var result = windowManager.ShowDialog(hostViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
			if (result == true)
			{
				return hostViewModel.SelectedItem;
			}
			else
			{
				return null;
			}
		}

		public static AddressLabelInfo OpenAddressLabelSelectorByCaseAndLocate(AddressLabelFilterCase filterCase, Guid labelID)
		{
			var hostViewModel = new AddressLabelViewModel(filterCase, false);
			var windowManager = IoC.Get<IWindowManager>();
			hostViewModel.IsShowOK = true;
			hostViewModel.SelectedItem = hostViewModel.Model.AddressLabels.FirstOrDefault(t => t.Id == labelID);
			var result = windowManager.ShowDialog(hostViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
			if (result == true)
			{
				return hostViewModel.SelectedItem;
			}
			else
			{
				return null;
			}
		}

		[Service("OpenAddressLabelAddLocate")]
		public static void OpenAddressLabelAddLocate(AddressLabelInfo labelInfo)
		{
			// A null label, or a label without address info, returns at once, because the address
			// type is needed to build the view model.
			if (labelInfo?.AddressInfo == null)
			{
				return;
			}

			var hostViewModel = new AddressLabelViewModel(labelInfo.AddressInfo.AddressType, false);
			var windowManager = IoC.Get<IWindowManager>();
			hostViewModel.IsShowOK = false;
			hostViewModel.SelectedItem = labelInfo;
			windowManager.ShowDialog(hostViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
		}

		public static Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> callback)
		{
			if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));
			if (callback == null) throw new ArgumentNullException(nameof(callback));

			var viewModel = new AddressLabelViewModel(false);

			// The dialog is queued on the message loop, so this method can return the view model's
			// locating task right away.
			MessageLoop.InvokeAsyncAndForget(() => FenviDor.Services.Fs.WindowManager.ShowDialog(viewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView")));

			return viewModel.Locate(locatingContext, token, callback);
		}

		public static bool IsAddressLabelNeedSkip(IAddress address)
		{
			// A null address is never skipped.
			if (address.IsNull)
			{
				return false;
			}

			var services = HmiServices.ProjectService.CurrentProject?.Services;
			// Null-conditionals give a null plcID when there is no current project or no PLC for
			// the device. In that case the address is not skipped.
			var plcID = services?.DeviceService.GetPLCIdByDeviceId(address.DeviceId);

			if (plcID != null && services.DeviceTagLibraryService.IsTagDevice(plcID.Value))
			{
				return true;
			}
			return false;
		}
	}
}
