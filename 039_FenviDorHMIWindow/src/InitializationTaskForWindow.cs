/*
 * Ties window setup to the project lifecycle once Execute subscribes to three events. When the
 * file project loads, a window shadow service is created, attached and registered with that
 * project's services; when the HMI project closes, it is detached and the device-change handler is
 * removed. On HMI project load and on each later local-device change, the device configuration
 * decides whether a drop-down window and a right-down window should exist. A missing window is
 * created on disk, recorded through OperationRecordDAL and installed in the window manager. On a
 * device change, a window the new device should not have loses its directory and record and is
 * cleared from the window manager.
 */
using System;
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Window.Designer;
using FenviDor.Models;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Utility;

namespace FenviDor.HMI.Window
{
    public class InitializationTaskForWindow : IInitializationTask
    {
        private readonly IHmiProjectService _hmiProjectService;

        public InitializationTaskForWindow([NotNull] IHmiProjectService hmiProjectService)
        {
            if (hmiProjectService == null)
            {
                throw new ArgumentNullException("hmiProjectService");
            }

            _hmiProjectService = hmiProjectService;
        }

        /// <summary>
        /// Each call adds another set of subscriptions, so calling it twice would make every
        /// handler run twice.
        /// </summary>
        public void Execute()
        {
            // This is a static event with a static handler, so it needs no instance state.
            FsProjectService.ProjectLoaded += FsProjectService_ProjectLoaded;
            _hmiProjectService.ProjectClosed += HMIProjectServiceProjectClosed;
            _hmiProjectService.ProjectLoaded += HMIProjectServiceOnProjectLoaded;
        }

        private void HMIProjectServiceOnProjectLoaded(object sender, HmiProjectEventArgs e)
        {
            IDeviceService deviceService = e.Project.Services.DeviceService;
            IHmiConfiguration configuration = deviceService.GetLocalDevice().GetConfiguration();
            // The two checks are independent, so a device may get both windows, either one, or
            // neither.
            if (configuration.TpType == TPType.Regional)
            {
                this.EnsureLoad(e.Project);
            }
            if (PIDUtils.HMIHasRightDropDown.Contains(configuration.Id))
            {
                this.LoadRightDownWindow(e.Project);
            }
            
            // Subscribing here makes later device switches re-run the same decisions;
            // ProjectClosed removes this handler.
            deviceService.LocalDeviceChanged += this.DeviceService_LocalDeviceChanged;
        }

        private void HMIProjectServiceProjectClosed(object sender, HmiProjectEventArgs e)
        {
            // Undoes the Attach done in FsProjectService_ProjectLoaded, which also registered this
            // service.
            e.Project.Services.GetRequiredService<IWindowShadowService>().Detach();
            e.Project.Services.DeviceService.LocalDeviceChanged -= DeviceService_LocalDeviceChanged;
        }

        private static void FsProjectService_ProjectLoaded(object sender, FsProjectEventArgs e)
        {
            var windowShadowService = new WindowShadowService(e.Project, Fs.LoggingService);
            windowShadowService.Attach();
            e.Project.ProjectContext.Services.AddService(typeof(IWindowShadowService), windowShadowService);
        }

        private void DeviceService_LocalDeviceChanged(object sender, LocalDeviceChangedEventArgs e)
        {
            // The project comes from the HMI project service, not from the event sender.
            IHmiProject project = _hmiProjectService.CurrentProject;
            IHmiConfiguration configuration = e.LocalDevice.GetConfiguration();
            if (configuration.TpType == TPType.Regional)
            {
                this.EnsureLoad(project);
            }
            else
            {
                // The directory and its operation record are removed only when the folder exists,
                // but the window manager's drop-down window is cleared in every case.
                var directoryName = HmiPathManager.Windows.GetWindowDirectory(
                    project.ProjectInformation.ProjectDirectory, WindowType.DropDown);
                if (Directory.Exists(directoryName))
                {
                    Directory.Delete(directoryName, true);
                    OperationRecordDAL.DeleteDropDownWindow();
                }

                project.Services.GetRequiredService<IEditableHmiWindowService>().WindowManagerEditor.ChangeDropDownWindow(null); 
            }

            if (PIDUtils.HMIHasRightDropDown.Contains(configuration.Id))
            {
                this.LoadRightDownWindow(project);
            }
            else
            {
                // Same cleanup as for the drop-down window, applied to the right-down window.
                var directoryName = HmiPathManager.Windows.GetWindowDirectory(
                   project.ProjectInformation.ProjectDirectory, WindowType.RightDown);
                if (Directory.Exists(directoryName))
                {
                    Directory.Delete(directoryName, true);
                    OperationRecordDAL.DeleteRightDownWindow();
                }

                project.Services.GetRequiredService<IEditableHmiWindowService>().WindowManagerEditor.ChangeRightDownWindow(null);
            }
        }

        // ensure only one drop down window
        private void EnsureLoad(IHmiProject project)
        {
            // A project that already has a drop-down window keeps it, so repeated loads and device
            // changes are harmless.
            if (project.Services.WindowService.WindowManager.DropDownWindow != null)
            {
                return;
            }

            // Builds a child drop-down window with id 1, a title from a resource string, and the
            // project's drop-down window directory.
            var windowInfo = HMIWindowInfo.CreateAsChild(WindowType.DropDown,
                    FenviDor.Services.Fs.StringParser.Parse("${res:GlobalConfigInfo.View.DropDownWindowSetting"), 1,
                    HmiPathManager.Windows.GetWindowDirectory(
                        project.ProjectInformation.ProjectDirectory, WindowType.DropDown));
            // Saving first writes the config file that WindowSettingsFromFile later reads back for
            // the window manager.
            windowInfo.Save();
            OperationRecordDAL.InsertOperationRecordWindow(windowInfo.UniqueId.ToString(), windowInfo.IdWithType,
            windowInfo.FullName, windowInfo.Type.ToString(), windowInfo.Id);
            project.Services.GetRequiredService<IEditableHmiWindowService>().WindowManagerEditor
                .ChangeDropDownWindow(new WindowSettingsFromFile(windowInfo.ConfigFileName));
        }

        /// <summary>
        /// Works like EnsureLoad, but for the right-down window and its own directory and resource
        /// title.
        /// </summary>
        private void LoadRightDownWindow(IHmiProject project)
        {
            if (project.Services.WindowService.WindowManager.RightDownWindow != null)
            {
                return;
            }

            var rightDownWindowInfo = HMIWindowInfo.CreateAsChild(WindowType.RightDown,
                    FenviDor.Services.Fs.StringParser.Parse("${res:GlobalConfigInfo.View.RightDownWindowSetting"), 1,
                    HmiPathManager.Windows.GetWindowDirectory(
                        project.ProjectInformation.ProjectDirectory, WindowType.RightDown));
            rightDownWindowInfo.Save();
            OperationRecordDAL.InsertOperationRecordWindow(rightDownWindowInfo.UniqueId.ToString(), rightDownWindowInfo.IdWithType,
            rightDownWindowInfo.FullName, rightDownWindowInfo.Type.ToString(), rightDownWindowInfo.Id);
            project.Services.GetRequiredService<IEditableHmiWindowService>().WindowManagerEditor
                .ChangeRightDownWindow(new WindowSettingsFromFile(rightDownWindowInfo.ConfigFileName));
        }
    }
}
