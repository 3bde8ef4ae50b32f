/*
 * Static entry points that create, copy, open, edit, look up and delete HMI windows in the current
 * project, raising the static WindowCreated and WindowDeleted events. Creation shows a
 * CreateWindowViewModel dialog; after a confirmed dialog, WindowCreated is raised and the open is
 * queued through Fs.MessageLoop. Opening first reuses a view that is already open for the same
 * UniqueId, otherwise it loads the window from its config file and shows a new
 * HMIWindowViewContent. Deletion asks for confirmation, closes the open view, removes the config
 * file, raises WindowDeleted and clears the window's operation records, build cache and
 * history-data cache. Id queries go through the project's window manager, split by WindowType.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Asynchronous;
using FenviDor.Cache;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Services;
using FenviDor.Utility;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

#endregion

namespace FenviDor.HMI.Window
{
    /// <summary>
    ///   Public API to HMI Window and Basic Window Project Model 
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class HMIWindowService
    {
        #region Public Events 

        /// <summary>
        ///   Triggered after new window is created.
        /// </summary>
        public static event EventHandler<HmiWindowEventArgs> WindowCreated;

        /// <summary>
        ///   Triggered after an existing window is deleted.
        /// </summary>
        public static event EventHandler<HmiWindowEventArgs> WindowDeleted;

        #endregion

        /// <summary>
        /// Returns early when CheckIsGimpedHmiDevice refuses the type. Otherwise the slide actions
        /// are added to the new model before the dialog is shown. WindowCreated is raised before
        /// the open is queued, so handlers run before any view exists for the window. A cancelled
        /// or closed dialog (false or null) does nothing.
        /// </summary>
        public static void CreateWindow(WindowType type)
        {
            if (CheckIsGimpedHmiDevice(type))
            {
                return;
            }
            CreateWindowViewModel vm = new CreateWindowViewModel(type);
            IWindowManager wm = IoC.Resolve<IWindowManager>();

            InitBasicHMIWindowActions(vm.Model);

            bool? ret = wm.ShowDialog(vm);
            if (ret == true)
            {
                OnWindowCreated(new HmiWindowEventArgs(vm.Model));
                Fs.MessageLoop.InvokeAsync(() =>
                {
                    // Create window if not already existed.
                    return OpenHMIWindow(vm.Model);
                });
            }
        }

        /// <summary>
        /// Same flow as CreateWindow but nothing is opened. Returns the new window's UniqueId, or
        /// Guid.Empty when the device limit refuses the window or the dialog is not confirmed, so
        /// callers can test for Guid.Empty.
        /// </summary>
        public static Guid CreateWindowWithoutOpen(WindowType type)
        {
            if (CheckIsGimpedHmiDevice(type))
            {
                return Guid.Empty;
            }
            CreateWindowViewModel vm = new CreateWindowViewModel(type);
            IWindowManager wm = IoC.Resolve<IWindowManager>();

            InitBasicHMIWindowActions(vm.Model);

            bool? ret = wm.ShowDialog(vm);
            if (ret == true)
            {
                OnWindowCreated(new HmiWindowEventArgs(vm.Model));
                return vm.Model.UniqueId;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Each step of the project, services, device and configuration chain is null-conditional,
        /// so with no project or no readable configuration the answer is false and creation goes
        /// ahead.
        /// </summary>
        public static bool CheckIsGimpedHmiDevice(WindowType type)
        {
            IHmiProject project = HmiServices.ProjectService.CurrentProject;
            FsServiceContainer services = project?.Services;
            ILocalDevice hmiDevice = services?.DeviceService.GetLocalDevice();
            IHmiConfiguration hmiConfiguration = hmiDevice?.TryGetConfiguration();
            // The cap applies only to Basic windows on a configuration flagged IsGimped. For
            // example, with 50 basic windows a 51st is refused, while with 49 it is allowed.
            if (hmiConfiguration != null && hmiConfiguration.IsGimped && type == WindowType.Basic && services.WindowService.WindowManager.BasicWindows.Count >= 50)
            {
                // Shows the limit message before returning true, so callers only need to stop, not
                // report.
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:GimpedHmi_MaxWindow}"));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises WindowCreated for a window the caller has already built, then opens it unless
        /// openWindow is false. Nothing happens, not even the event, when no project is loaded.
        /// </summary>
        public static void CopyWindow(HMIWindowInfo window, bool openWindow = true)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                OnWindowCreated(new HmiWindowEventArgs(window));

                if (openWindow)
                {
                    OpenHMIWindowCore(window, HmiServices.ProjectService.CurrentProject);
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public static void DeleteWindowTriggered(IWindowSettings window)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
                OnWindowDeleted(new HmiWindowEventArgs(window));
        }

        /// <summary>
        /// Adds swipe navigation to a new Basic window, and only when a project is loaded, default
        /// horizontal sliding is enabled and the local device is an OP320_A. The actions point at
        /// the existing basic windows sorted by Id, so the new window is linked to the end of that
        /// list.
        /// </summary>
        private static void InitBasicHMIWindowActions(HMIWindowInfo hmiWindowInfo)
        {
            if (HmiServices.ProjectService.CurrentProject == null) return;

            if (hmiWindowInfo.Type != WindowType.Basic) return;
            if (!HmiServices.ProjectService.CurrentProject.Services.ExtendedPropertyInfoService.GetIsDefaultHorizontalSlide()) return;
            if (HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetLocalDevice().GetConfiguration().TpType != TPType.OP320_A) return;

            List<IWindowInformation> windows = HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.BasicWindows.OrderBy(t => t.Settings.Id).ToList();
            int count = windows.Count;
            if (count >= 2)
            {
                // Example: with existing ids 1, 2, 3, count is 3, so SlideLeft targets windows[1]
                // (id 2) as PreviousPage. With fewer than two windows this action is skipped.
                hmiWindowInfo.Actions.Add(HMIWindowAction.CreateSwitchPageAsChild(HMIWindowActionType.SlideLeft, HMIWindowExecuteType.SwitchPage, windows[count - 2].Settings.UniqueId, HMIWindowSwitchPageType.PreviousPage));
            }

            if (count >= 1)
            {
                // In the same example, SlideRight targets windows[2] (id 3) as NextPage. With no
                // existing basic window, no action is added at all.
                hmiWindowInfo.Actions.Add(HMIWindowAction.CreateSwitchPageAsChild(HMIWindowActionType.SlideRight, HMIWindowExecuteType.SwitchPage, windows[count - 1].Settings.UniqueId, HMIWindowSwitchPageType.NextPage));
            }
        }

        /// <summary>
        /// Same flow as CreateWindow, but the parameterless view model lets the dialog decide
        /// between basic and keyboard. The device limit is checked as for a Basic window whatever
        /// the final choice.
        /// </summary>
        public static void CreateBasicOrKeyboardWindow()
        {
            if (CheckIsGimpedHmiDevice(WindowType.Basic))
            {
                return;
            }
            CreateWindowViewModel vm = new CreateWindowViewModel();
            IWindowManager wm = IoC.Resolve<IWindowManager>();

            InitBasicHMIWindowActions(vm.Model);

            bool? ret = wm.ShowDialog(vm);
            if (ret == true)
            {
                OnWindowCreated(new HmiWindowEventArgs(vm.Model));
                Fs.MessageLoop.InvokeAsync(() =>
                {
                    // Create window if not already existed.
                    return OpenHMIWindow(vm.Model);
                });
            }
        }

        /// <summary>
        /// An id is available when every window of the same type carrying that Id is this same
        /// window, matched by UniqueId. This lets an edited window keep its own id. An empty match
        /// set also gives true through All.
        /// </summary>
        [Service("HMI.IdAvailable")]
        public static bool IdAvailable(HMIWindowInfo info)
        {
            return GetWindowInfosById(info.Type, info.Id).All(x => x.Settings.UniqueId == info.UniqueId);
        }

        /// <summary>
        /// Opens the settings dialog on an existing model. Only the cancel path has extra work;
        /// changes accepted in the dialog need nothing more here.
        /// </summary>
        [Service("HMI.HMIWindowInfoEdit")]
        public static void HMIWindowInfoEdit(HMIWindowInfo info)
        {
            CreateWindowViewModel vm = new CreateWindowViewModel(info);
            var ret = IoC.Resolve<IWindowManager>().ShowDialog(vm);
            if (ret != true)
            {
                // refresh view when canceled
                if (vm.Model.WindowBackground.BackgroundFillMode == BackgroundFillType.Image)
                {
                    // Assigning Guid.Empty and then the saved id gives two real value changes.
                    // Anything bound to ImageId therefore sees an update, even though the final
                    // value is the one it started with.
                    var id = vm.Model.WindowBackground.ImageId;
                    vm.Model.WindowBackground.ImageId = Guid.Empty;
                    vm.Model.WindowBackground.ImageId = id;
                }
            }
        }

        /// <summary>
        /// The three NotNull arguments are checked eagerly and throw ArgumentNullException before
        /// any dialog work starts.
        /// </summary>
        public static System.Threading.Tasks.Task LocateSettings([NotNull] HMIWindowInfo info,[NotNull]  LocatingContext locatingContext, System.Threading.CancellationToken token, 
                                                                  [NotNull] Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));
            if (errorCallback == null) throw new ArgumentNullException(nameof(errorCallback));

            CreateWindowViewModel vm = new CreateWindowViewModel(info);
            // The dialog is shown through Fs.MessageLoop.InvokeAsync, and that call's task is what
            // this method returns to the caller.
            var ret = Fs.MessageLoop.InvokeAsync(() => IoC.Resolve<IWindowManager>().ShowDialog(vm));
            // Caliburn.Micro's ExecuteOnLoad runs the handler once the view's Loaded event fires,
            // so Locate runs against a dialog that is already on screen and can receive the
            // locating context, token and error callback.
            Caliburn.Micro.View.ExecuteOnLoad(vm.GetView(null) as System.Windows.FrameworkElement, (sender, e) => vm.Locate(locatingContext, token, errorCallback));
            
            return ret;
        }

        [Service("HMI.HMIWindowInfoEditTabItem")]
        public static void HMIWindowInfoEditTabItem(IViewContent content, int tabIndex)
        {
            var hmiWindowViewContent = content as HMIWindowViewContent;
            if (hmiWindowViewContent != null)
            {
                CreateWindowViewModel vm = new CreateWindowViewModel(hmiWindowViewContent.Model) { TabSelectedIndex = tabIndex };
                IoC.Resolve<IWindowManager>().ShowDialog(vm);
            }
        }

        [Service("HMI.GetVacantWindowId")]
        public static int GetVacantWindowId(WindowType type)
        {
            IHmiWindowManager windowManager = GetWindowService()?.WindowManager;
            if (windowManager != null)
            {
                switch (type)
                {
                    case WindowType.Basic:
                        return GetVacantWindowId(windowManager.BasicWindows);
                    case WindowType.Keyboard:
                        return GetVacantWindowId(windowManager.KeyboardWindows);
                    case WindowType.Public:
                        return GetVacantWindowId(new[] { windowManager.PublicWindow });
                    case WindowType.System:
                        return GetVacantWindowId(windowManager.SystemWindows);
                    case WindowType.DropDown:
                        return GetVacantWindowId(new[] { windowManager.DropDownWindow }.Where(w => w != null));
                    case WindowType.RightDown:
                        return GetVacantWindowId(new[] { windowManager.RightDownWindow }.Where(w => w != null));
                }
            }
            return -1;
        }

        [Service("HMI.GetMaxWindowId")]
        public static int GetMaxWindowId(WindowType type)
        {
            IHmiWindowManager windowManager = GetWindowService()?.WindowManager;
            if (windowManager != null)
            {
                switch (type)
                {
                    case WindowType.Basic:
                        return GetMaxWindowId(windowManager.BasicWindows);
                    case WindowType.Keyboard:
                        return GetMaxWindowId(windowManager.KeyboardWindows);
                    case WindowType.Public:
                        return GetMaxWindowId(new[] { windowManager.PublicWindow });
                    case WindowType.System:
                        return GetMaxWindowId(windowManager.SystemWindows);
                    case WindowType.DropDown:
                        return GetMaxWindowId(new[] { windowManager.DropDownWindow }.Where(w => w != null));
                    case WindowType.RightDown:
                        return GetMaxWindowId(new[] { windowManager.RightDownWindow }.Where(w => w != null));
                }
            }
            return -1;
        }

        [Service("HMI.ExistsWindowId")]
        public static bool ExistsWindowId(WindowType type, int windowId)
        {
            IHmiWindowManager windowManager = GetWindowService()?.WindowManager;
            if (windowManager != null)
            {
                switch (type)
                {
                    case WindowType.Basic:
                        return ExistsWindowId(windowManager.BasicWindows, windowId);
                    case WindowType.Keyboard:
                        return ExistsWindowId(windowManager.KeyboardWindows, windowId);
                    case WindowType.Public:
                        return windowManager.PublicWindow.Settings.Id == windowId;
                    case WindowType.System:
                        return ExistsWindowId(windowManager.SystemWindows, windowId);
                    case WindowType.DropDown:
                        return windowManager.DropDownWindow != null && windowManager.DropDownWindow.Settings.Id == windowId;
                    case WindowType.RightDown:
                        return windowManager.RightDownWindow != null && windowManager.RightDownWindow.Settings.Id == windowId;
                }
            }

            return true;
        }

        /// <summary>
        /// Prefers a model that is already open so that unsaved edits are kept. SingleOrDefault
        /// throws if two open views share the same UniqueId. Returns null when the id is neither
        /// open nor known to the window manager.
        /// </summary>
        public static HMIWindowViewContent OpenHMIWindowById(Guid windowId, bool showSetting = false)
        {
            HMIWindowInfo window = Fs.Workbench.ViewContentCollection.OfType<HMIWindowViewContent>().Select(t => t.Model).SingleOrDefault(t => t.UniqueId == windowId);

            if (window == null)
            {
                IWindowInformation info = GetWindowService()?.WindowManager.GetWindow(windowId);
                if (info == null)
                {
                    return null;
                }

                // Loading from the config file is wrapped in a diagnostic scope and perf-log
                // markers; the load itself is HMIWindowInfo.Load on the stored ConfigFileName.
                using (new HmiWindowDiagnostic("Window Loaded from file successful."))
                {
                    PerfLog.StartPerfLog("HMIWindowInfo.Load===>");
                    window = HMIWindowInfo.Load(info.Settings.ConfigFileName);
                    PerfLog.EndPerfLog("HMIWindowInfo.Load===>");
                }
            }

            return OpenHMIWindowCore(window, showSetting);
        }

        /// <summary>
        /// Registered as a service; returns false when no view could be produced, for example when
        /// the workbench is not created.
        /// </summary>
        [Service("HMI.OpenWindow")]
        public static  bool OpenHMIWindow(HMIWindowInfo window, bool showSetting = false)
        {
            return OpenHMIWindowCore(window, showSetting) != null;
        }

        /// <summary>
        /// Opens the window in the current project; callers working with another project use the
        /// overload that takes one.
        /// </summary>
        private static HMIWindowViewContent OpenHMIWindowCore(HMIWindowInfo window, bool showSetting = false)
        {
            return OpenHMIWindowCore(window, HmiServices.ProjectService.CurrentProject, showSetting);
        }

        [Service("HMI.OpenWindow")]
        public static bool OpenHMIWindow(HMIWindowInfo window, [NotNull] IHmiProject project, bool showSetting = false)
        {
            return OpenHMIWindowCore(window, project, showSetting) != null;
        }

        /// <summary>
        /// Throws when project is null. Returns the view for the window: an already open one is
        /// brought to front, otherwise a new one is shown. It returns null when the workbench does
        /// not exist, and the wait dialog stays up for the whole call.
        /// </summary>
        public static HMIWindowViewContent OpenHMIWindowCore(HMIWindowInfo window, [NotNull] IHmiProject project, bool showSetting = false)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));

            // Create progress monitor
            using (IProgressMonitor progressMonitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:Progress.OpenHmiWindows}")))
            {
                // NaN is passed as the progress value because no fraction of work is known here.
                progressMonitor.Progress = Double.NaN;

                HMIWindowViewContent content = null;

                if (WorkbenchSingleton.Workbench != null)
                {
                    // Open views are matched by model UniqueId, so reopening a window never
                    // creates a second tab for it.
                    IViewContent openedContent =
                        WorkbenchSingleton.Workbench.ViewContentCollection.FirstOrDefault(t => t is HMIWindowViewContent && ((t as HMIWindowViewContent).Model).UniqueId == window.UniqueId);
                    if (openedContent != null)
                    {
                        openedContent.WorkbenchWindow.SelectWindow();
                        content = (HMIWindowViewContent)openedContent;
                    }
                    else
                    {
                        PerfLog.StartPerfLog("ShowView===>");
                        // The flag is set only while the view is built and shown. The finally
                        // block resets it even if the constructor or ShowView throws, so it cannot
                        // stay set.
                        GraphCategory.isOpenWindowShow = true;
                        try
                        {
                            HMIWindowViewContent viewContent = new HMIWindowViewContent(window, project);

                            WorkbenchSingleton.Workbench.ShowView(viewContent);
                            content = viewContent;
                        }
                        finally
                        {
                            GraphCategory.isOpenWindowShow = false;
                        }
                        PerfLog.EndPerfLog("ShowView===>");
                    }

                    if (showSetting)
                    {
                        // The settings dialog is queued at WPF Background priority, so it runs
                        // after pending layout and render work for the newly shown view.
                        Fs.MessageLoop.InvokeAsync(() =>
                        {
                            HMIWindowInfoEdit(window);
                        }, System.Windows.Threading.DispatcherPriority.Background);
                    }
                }

                return content;
            }
        }
        

        /// <summary>
        /// Resolves a window's settings from its UniqueId through the current project's window
        /// manager.
        /// </summary>
        private static IWindowSettings GetWindow(Guid windowId)
        {
            return GetWindowService()?.WindowManager.GetWindow(windowId).Settings;
        }


        /// <summary>
        /// Throws InvalidOperationException when the workbench is not open. Returns true only when
        /// the user confirms and the cleanup runs; every refusal or a No answer returns false.
        /// </summary>
        public static bool DeleteWindow(IWindowSettings info)
        {
            if (WorkbenchSingleton.Workbench == null)
            {
                throw new InvalidOperationException("Workbench not opened yet.");
            }

            IHmiWindowService windowService = GetWindowService();
            // Public, DropDown and RightDown windows are refused with a message and are never
            // deleted here.
            if (info.Type == WindowType.Public || info.Type == WindowType.DropDown || info.Type == WindowType.RightDown)
            {
                Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:窗口禁止删除}"), ICSharpCode.Core.StringParser.Parse("${res:删除窗口}"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return false;
            }

            if (info.Type == WindowType.Basic)
            {
                // The last remaining Basic window is refused, so a project always keeps at least
                // one.
                if (windowService != null && windowService.WindowManager.BasicWindows.Count == 1)
                {
                    Torvoto.Presentation.Services.MessageService.Show(
                        ICSharpCode.Core.StringParser.Parse("${res:至少要保留一个基本窗口。}"),
                        ICSharpCode.Core.StringParser.Parse("${res:删除窗口}"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Asterisk);

                    return false;
                }
            }

            // The confirmation names the window and defaults to No, so pressing Enter does not
            // delete.
            if (Torvoto.Presentation.Services.MessageService.Show(string.Format("{0}{1}，{2}", ICSharpCode.Core.StringParser.Parse("${res:删除}"), info.Name, ICSharpCode.Core.StringParser.Parse("${res:窗口中所有元件将一并删除，确定要删除吗}")),
                ICSharpCode.Core.StringParser.Parse("${res:提示信息}"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes)
            {
                IViewContent content = WorkbenchSingleton.Workbench.ViewContentCollection.
                    FirstOrDefault(t => t is HMIWindowViewContent && ((t as HMIWindowViewContent).Model).UniqueId == info.UniqueId);
                // Any open tab for the window is closed before its config file is deleted.
                content?.WorkbenchWindow.CloseWindow(true, true);

                File.Delete(info.ConfigFileName);
                // WindowDeleted is raised after the file is gone and before the database records
                // and cache entries are cleared.
                OnWindowDeleted(new HmiWindowEventArgs(info));
                OperationRecordDAL.DeleteOperationRecordWindow(info.UniqueId.ToString());
               
                BuildCacheDAL.DeleteBuildCacheWindowInfo(info.UniqueId.ToString());

                //删除组件关联的数据采样缓存
                RemoveHistoryDataCache(info.UniqueId);

                return true;
            }

            return false;
        }

          /// <summary>
          /// Deletes all windows in the list after one shared confirmation. The refusal fires when
          /// the number of Basic entries in the list equals the project's Basic window count. For
          /// example, with 3 basic windows, selecting all 3 is refused and selecting 2 is allowed.
          /// Returns false on refusal or a No answer.
          /// </summary>
          public static bool DeleteMultipleWindows(List<IWindowSettings> infos)
        {
            if (WorkbenchSingleton.Workbench == null)
            {
                throw new InvalidOperationException("Workbench not opened yet.");
            }

            IHmiWindowService windowService = GetWindowService();
            if (windowService != null && infos.Count(info => info.Type == WindowType.Basic) == windowService.WindowManager.BasicWindows.Count)
            {
                Torvoto.Presentation.Services.MessageService.Show(
                       ICSharpCode.Core.StringParser.Parse("${res:至少要保留一个基本窗口。}"),
                       ICSharpCode.Core.StringParser.Parse("${res:删除窗口}"),
                       System.Windows.MessageBoxButton.OK,
                       System.Windows.MessageBoxImage.Asterisk);

                return false;
            }

            if (Torvoto.Presentation.Services.MessageService.Show(string.Format("{0}，{1}", ICSharpCode.Core.StringParser.Parse("${res:DeleteAllSelectedWindows}"), ICSharpCode.Core.StringParser.Parse("${res:窗口中所有元件将一并删除，确定要删除吗}")),
                ICSharpCode.Core.StringParser.Parse("${res:提示信息}"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes)
            {
                // Each window gets the same cleanup sequence as the single-window DeleteWindow, in
                // list order.
                infos.ForEach(info =>
                                  {
                                      IViewContent content = WorkbenchSingleton.Workbench.ViewContentCollection.
                    FirstOrDefault(t => t is HMIWindowViewContent && ((t as HMIWindowViewContent).Model).UniqueId == info.UniqueId);
                                      content?.WorkbenchWindow.CloseWindow(true, true);

                                      File.Delete(info.ConfigFileName);
                                      OnWindowDeleted(new HmiWindowEventArgs(info));
                                      OperationRecordDAL.DeleteOperationRecordWindow(info.UniqueId.ToString());

                                      BuildCacheDAL.DeleteBuildCacheWindowInfo(info.UniqueId.ToString());

                                      //删除组件关联的数据采样缓存
                    RemoveHistoryDataCache(info.UniqueId);
                                  });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same open-view-first, then load-from-file lookup as OpenHMIWindowById, but no view is
        /// opened. Returns null when the id is unknown.
        /// </summary>
        internal static HMIWindowInfo GetWindowsById(Guid id)
        {
            IEnumerable<HMIWindowViewContent> contents = Fs.Workbench.ViewContentCollection.OfType<HMIWindowViewContent>();
            HMIWindowInfo window = contents.Select(t => t.Model).SingleOrDefault(t => t.UniqueId == id);
            if (window == null)
            {
                IWindowInformation info = GetWindowService()?.WindowManager.GetWindow(id);
                if (info != null)
                {
                    using (new HmiWindowDiagnostic("Window Loaded from file successful."))
                    {
                        window = HMIWindowInfo.Load(info.Settings.ConfigFileName);
                    }
                }
            }
            return window;
        }

        /// <summary>
        /// Returns false when the id does not resolve to a window. Otherwise it defers to
        /// DeleteWindow, with its refusals and confirmation.
        /// </summary>
        public static bool DeleteWindow(Guid windowId)
        {
            bool deleted = false;
            IWindowSettings window = GetWindow(windowId);
            if (window != null)
            {
                deleted = DeleteWindow(window);
            }
            return deleted;
        }

        /// <summary>
        /// Ids that do not resolve are skipped silently; the rest go through the multi-delete path
        /// with one confirmation.
        /// </summary>
        public static bool DeleteMultipleWindows(List<Guid> windowIds)
        {
            List<IWindowSettings> windows = new List<IWindowSettings>();
            windowIds.ForEach(x =>
            {
                IWindowSettings window = GetWindow(x);
                if (window != null)
                    windows.Add(window);
            });
            return DeleteMultipleWindows(windows);
        }

        [Service("HMI.GetWindowIdWithType")]
        public static string GetWindowIdWithType(Guid uID)
        {
            IWindowInformation info = GetWindowService()?.WindowManager.TryGetWindow(uID);
            if (info == null)
            {
                return String.Empty;
            }

            return HmiWindowHelper.GetIdWithType(info.Settings.Type, info.Settings.Id);
        }

        [Service("HMI.GetWindowName")]
        public static string GetWindowName(Guid uID)
        {
            IWindowInformation info = GetWindowService()?.WindowManager.TryGetWindow(uID);
            return info?.Settings.Name;
        }

        [Service("HMI.GetWindowNumber")]
        public static string GetWindowNumber(Guid id)
        {
            IWindowInformation info = GetWindowService()?.WindowManager.TryGetWindow(id);

            return info?.Settings.Id.ToString(CultureInfo.InvariantCulture);
        }

        [Service("HMI.GetWindowFullName")]
        public static string GetWindowFullName(Guid id)
        {
            IWindowInformation info = GetWindowService()?.WindowManager.TryGetWindow(id);
            return info == null ? null : HmiWindowHelper.GetFullName(info.Settings, Fs.StringParser);
        }


        [Service("HMI.GetFirstBasicWindowUniqueId")]
        public static Guid GetFirstBasicWindowUniqueId()
        {
            List<IWindowInformation> windows = GetWindowService()?.WindowManager.GetWindows(WindowType.Basic).OrderBy(t => t.Settings.Id).ToList();
            if (windows != null && windows.Count > 0)
            {
                return windows[0].Settings.UniqueId;
            }
            return Guid.Empty;
        }

        [Service("HMI.GetHMIWindowWidth")]
        public static int GetWindowWidth()
        {
            HMIWindowViewContent content = WorkbenchSingleton.Workbench.ActiveViewContent as HMIWindowViewContent;
            if (content != null)
            {
                return content.Model.Width;
            }

            return 0;
        }

        [Service("HMI.GetHMIWindowHeight")]
        public static int GetWindowHeight()
        {
            HMIWindowViewContent content = WorkbenchSingleton.Workbench.ActiveViewContent as HMIWindowViewContent;
            if (content != null)
            {
                return content.Model.Height;
            }

            return 0;
        }

        [Service("HMIWindow.GetConfigDir")]
        public static string GetConfigDir(WindowType type)
        {
            return HmiPathManager.Windows.GetWindowDirectory(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, type);
        }

        /// <summary>
        /// Matches open views by model UniqueId, the same test used when opening and deleting.
        /// </summary>
        public static bool IsWindowOpened(Guid windowUniqueId)
        {
            return WorkbenchSingleton.Workbench.ViewContentCollection.Count(
                t => t is HMIWindowViewContent && ((t as HMIWindowViewContent).Model).UniqueId == windowUniqueId) > 0;
        }

        /// <summary>
        ///   Get's active TabPage in Workbench as <see cref="HMIWindowViewContent" />
        /// </summary>
        /// <returns><see cref="HMIWindowViewContent" /></returns>
        public static HMIWindowViewContent GetActiveGraphicsViewContent()
        {
            // Each of the three failure cases throws ArgumentNullException, with a message naming
            // what was missing.
            if (WorkbenchSingleton.Workbench == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench");
            }

            if (WorkbenchSingleton.Workbench.ActiveViewContent == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent");
            }

            HMIWindowViewContent window = WorkbenchSingleton.Workbench.ActiveViewContent as HMIWindowViewContent;

            if (window == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent must be HMIWindowViewContent");
            }

            return window;
        }

        #region Utilities

        /// <summary>
        /// Returns the first gap in the sorted ids, counting from 1, or count + 1 when there is no
        /// gap. For example, ids 1, 2, 4 give 3; ids 2, 3 give 1; and ids 1, 2, 3 give 4.
        /// </summary>
        private static int GetVacantWindowId(IEnumerable<IWindowInformation> windows)
        {
            List<IWindowInformation> infoList = windows as List<IWindowInformation> ?? windows.ToList();
            int count = infoList.Count;
            if (count <= 0)
            {
                return 1;
            }
            var ordered = infoList.OrderBy(t => t.Settings.Id);

            int result = 0;
            foreach (var hmiWindowInfo in ordered)
            {
                result++;
                // A mismatch alone is not enough, because duplicate ids shift the sequence. With
                // ids 1, 1, 2, result 2 meets id 1 but 2 is in use, so the loop goes on; result 3
                // meets id 2, and 3 is free, so 3 is returned.
                if (hmiWindowInfo.Settings.Id != result)
                    //若id不连续，且result没被占用
                    if (ordered.FirstOrDefault(x => x.Settings.Id == Convert.ToInt32(result)) == null)
                    {
                        return result;
                    }
            }

            // No gap was found, so the next number after the count is free.
            return count + 1;

        }

        /// <summary>
        /// One past the largest id in use, so it never reuses a gap. For example, ids 1 and 5 give
        /// 6, and an empty list gives 1.
        /// </summary>
        private static int GetMaxWindowId(IEnumerable<IWindowInformation> windows)
        {
            List<IWindowInformation> list = windows as List<IWindowInformation> ?? windows.ToList();
            if (!list.Any())
            {
                return 1;
            }
            return list.Max(t => t.Settings.Id) + 1;
        }

        /// <summary>
        /// True when at least one window carries the id; duplicates also count as present.
        /// </summary>
        private static bool ExistsWindowId(IEnumerable<IWindowInformation> windows, int windowId)
        {
            return windows.Count(t => t.Settings.Id == windowId) > 0;
        }

        /// <summary>
        /// Collects the windows of one type whose Id equals the given id. The Public, DropDown and
        /// RightDown cases use the same single-window handling as GetVacantWindowId. With no window
        /// manager or an unlisted type the result is an empty sequence.
        /// </summary>
        private static IEnumerable<IWindowInformation> GetWindowInfosById(WindowType type, int id)
        {
            IHmiWindowManager windowManager = GetWindowService()?.WindowManager;
            if (windowManager != null)
            {
                switch (type)
                {
                    case WindowType.Basic:
                        return GetWindowInfosById(windowManager.BasicWindows, id);
                    case WindowType.Keyboard:
                        return GetWindowInfosById(windowManager.KeyboardWindows, id);
                    case WindowType.Public:
                        return GetWindowInfosById(new[] { windowManager.PublicWindow }, id);
                    case WindowType.System:
                        return GetWindowInfosById(windowManager.SystemWindows, id);
                    case WindowType.DropDown:
                        return GetWindowInfosById(new[] { windowManager.DropDownWindow }.Where(w => w != null), id);
                    case WindowType.RightDown:
                        return GetWindowInfosById(new[] { windowManager.RightDownWindow }.Where(w => w != null), id);
                }
            }

            return Enumerable.Empty<IWindowInformation>();
        }

        private static IEnumerable<IWindowInformation> GetWindowInfosById(IEnumerable<IWindowInformation> windows, int id)
        {
            // The Where filter is lazy, so the windows are scanned when the caller enumerates the
            // result.
            return windows.Where(i => i.Settings.Id == id);
        }

        [NotNull]
        private static IHmiWindowService GetWindowService()
        {
            IHmiWindowService service = null;

            if (HmiServices.ProjectService != null)
            {
                var currentProject = HmiServices.ProjectService.CurrentProject;
                if (currentProject != null)
                {
                    var services = currentProject.Services;
                    if (services != null)
                    {
                        service = services.WindowService;
                    }
                }
            }

            return service;
        }

        private static void OnWindowCreated(HmiWindowEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation. Sender is null because the event is
            // static.
            EventHandler<HmiWindowEventArgs> handler = WindowCreated;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        private static void OnWindowDeleted(HmiWindowEventArgs e)
        {
            // Uses the same local-copy pattern as OnWindowCreated, again with a null sender.
            EventHandler<HmiWindowEventArgs> handler = WindowDeleted;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        /// <summary>
        /// The shared "HistoryDataDic" cache maps a window UniqueId to its history-data models.
        /// When the cache is missing, has another type or has no entry for the window, nothing
        /// changes.
        /// </summary>
        private static void RemoveHistoryDataCache(Guid windowId)
        {
            CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>> historyData;
            Dictionary<Guid, List<HistoryDataXmlModel>> dic = null;
            historyData = CacheManager.Instance.GetCache("HistoryDataDic") as CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>>;
            dic = historyData?.GetCacheObject();

            if (dic != null && dic.ContainsKey(windowId))
            {
                dic.Remove(windowId);
            }
        }

        #endregion

    }
}
