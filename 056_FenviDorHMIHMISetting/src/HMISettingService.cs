/*
 * Static entry points that open HMI setting dialogs through the Caliburn.Micro window manager. Two
 * of them are exposed as named services, and Locate opens the communication settings dialog and
 * hands a locating request on to its view model. Each dialog takes its window settings from a
 * named entry in ViewSettingsProvider.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Models;
using FenviDor.Services.Fs;
using Caliburn.Micro;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using Torvoto.FsDataException;
using FenviDor.Services;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// HMI设置服务
    /// </summary>
    public static class HMISettingService
    {
        /// <summary>
        /// 打开HMI切换设置界面
        /// </summary>
        [Torvoto.Core.Service("HMI.OpenHMISetting")]
        public static void OpenHMISetting()
        {
            var manger = IoC.Get<IWindowManager>();
            var viewModel = Torvoto.Infrastructure.IoC.Resolve<HMISettingViewModel>();
            manger.ShowDialog(viewModel, null, ViewSettingsProvider.GetWindowSettings("SwitchHMISetting"));
        }

        [Torvoto.Core.Service("HMI.OpenCommunicationSetting")]
        public static void OpenCommunicationSetting(CommunicationSettingType type)
        {
            try
            {
                // A FsDataErrorException raised while building or showing the dialog is shown to
                // the user as a message and does not propagate out of the service call.
                ShowHMISettingsDialog(new CommunicationSettingViewModel(type));
            }
            catch (FsDataErrorException ex)
            {
                MessageService.ShowMessage(ex.Message);
            }
        }

        private static void ShowHMISettingsDialog(CommunicationSettingViewModel vm)
        {
            var iWindowManager = IoC.Get<IWindowManager>();
            iWindowManager.ShowDialog(vm, null, ViewSettingsProvider.GetWindowSettings("HMISettingsWindow"));
        }

        public static System.Threading.Tasks.Task Locate([NotNull]FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Threading.CancellationToken token, [NotNull]Action<Error> errorCallback)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (errorCallback == null) throw new ArgumentNullException("errorCallback");

            var viewModel = new CommunicationSettingViewModel();
            // The modal dialog is queued on the message loop without waiting, because ShowDialog
            // returns only when the window closes; the view model's Locate task is returned right
            // away.
            MessageLoop.InvokeAsyncAndForget(() => ShowHMISettingsDialog(viewModel));
            return viewModel.Locate(locatingContext, token, errorCallback);
        }
    }
}
