/*
 * Manages the HMI windows of a project: it opens, activates and closes window editors in the
 * workbench, locates positions inside windows, and runs text and address search and replace across
 * every window. A window's model comes from its open editor when it is open, and otherwise from
 * the shared "AllHmiWindowModels" cache or from the window's file; GetWindows rebuilds that cache
 * on every call. Edits go through OperateWindow, which changes the live editor model inside a
 * design change group, or loads, changes and saves the file and then drops the cache entry. Attach
 * must run before any member that uses _project or _windowInfoManager, Dispose included.
 * CurrentWindow follows the last activated HMI view through the workbench event that the
 * constructor subscribes to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Asynchronous;
using FenviDor.Cache;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Workbench;
using Torvoto.Services;
using Torvoto;
using Torvoto.Infrastructure;
using FenviDor.Project;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// HMI窗口管理服务
    /// </summary>
    public class WindowService : IHmiWindowService, IDisposable, IEditableHmiWindowService
    {
        private readonly ILoggingService _loggingService;
        private readonly IWorkbench _workbench;
        private readonly IDependencyResolver _resolver;
        private readonly ITextSearcherFactory _textSearcherFactory;
        private readonly ITextReplacerFactory _textReplacerFactory;
        private readonly ILocationCheckerFactory _locationCheckerFactory;
        private readonly IComponentAddressProviderFactory _componentAddressProviderFactory;
        private readonly IStringParser _stringParser;
        private readonly IMessageLoop _messageLoop;
        /// <summary>
        /// _project and _windowInfoManager stay null until Attach sets them; WindowManager,
        /// GetWindowModelCore, OperateWindow and GetWindows all depend on them.
        /// </summary>
        private IHmiProject _project;
        private WindowInfoManager _windowInfoManager;
        /// <summary>
        /// 用于存储最近一次状态打开的窗体 避免相同的窗体重复访问数据库 
        /// </summary>
        private HashSet<Guid> OldOpendWindowIds = new HashSet<Guid>();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="loggingService">日志服务</param>
        /// <param name="workbench">工作台</param>
        /// <param name="resolver">依赖注入解析容器</param>
        /// <param name="textSearcherFactory">文本搜索器工厂</param>
        /// <param name="textReplacerFactory">文本替换器工厂</param>
        /// <param name="locationCheckerFactory">主机查询工厂</param>
        /// <param name="componentAddressProviderFactory">地址操作器工厂</param>
        public WindowService(
            [NotNull] ILoggingService loggingService,
            [NotNull] IWorkbench workbench,
            [NotNull] IDependencyResolver resolver,
            [NotNull] ITextSearcherFactory textSearcherFactory,
            [NotNull] ITextReplacerFactory textReplacerFactory,
            [NotNull] ILocationCheckerFactory locationCheckerFactory,
            [NotNull] IComponentAddressProviderFactory componentAddressProviderFactory,
            [NotNull] IStringParser stringParser,
            [NotNull] IMessageLoop messageLoop)
        {
            if (loggingService == null) throw new ArgumentNullException("loggingService");
            if (workbench == null) throw new ArgumentNullException("workbench");
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (textSearcherFactory == null) throw new ArgumentNullException("textSearcherFactory");
            if (textReplacerFactory == null) throw new ArgumentNullException("textReplacerFactory");
            if (locationCheckerFactory == null) throw new ArgumentNullException("locationCheckerFactory");
            if (componentAddressProviderFactory == null) throw new ArgumentNullException("componentAddressProviderFactory");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            if (messageLoop == null) throw new ArgumentNullException("messageLoop");

            _loggingService = loggingService;
            _workbench = workbench;
            _resolver = resolver;
            _textSearcherFactory = textSearcherFactory;
            _textReplacerFactory = textReplacerFactory;
            _locationCheckerFactory = locationCheckerFactory;
            _componentAddressProviderFactory = componentAddressProviderFactory;
            _stringParser = stringParser;
            _messageLoop = messageLoop;

            // The handler reads the SharpDevelop workbench singleton rather than the injected
            // _workbench, and it keeps CurrentWindow in step with the active view.
            ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.ActiveViewContentChanged += Workbench_ActiveViewContentChanged;
        }

        /// <summary>
        /// CurrentWindow changes only when the newly active content is an HMI window view, so
        /// switching to any other view keeps the previous id. The event is published in every case,
        /// including for non-HMI or null content.
        /// </summary>
        private void Workbench_ActiveViewContentChanged(object sender, EventArgs e)
        {
            var activeViewContent = ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.ActiveViewContent;
            if (activeViewContent is HMIWindowViewContent)
            {
                this.CurrentWindow = ((HMIWindowViewContent)activeViewContent).Model.UniqueId;
            }
            Caliburn.Micro.IoC.Get<Caliburn.Micro.IEventAggregator>().Publish(new ActiveContentChangedEventArg(activeViewContent));

        }

        /// <summary>
        /// 附加到Hmi工程
        /// </summary>
        /// <param name="hmiProject">工程</param>
        public void Attach([NotNull] IHmiProject hmiProject)
        {
            if (hmiProject == null) throw new ArgumentNullException("hmiProject");

            _project = hmiProject;
            _windowInfoManager = _resolver.Resolve<WindowInfoManager>();
            _windowInfoManager.Initialize(hmiProject);
        }

        /// <summary>
        /// Relies on Attach having run, since _windowInfoManager is only created there.
        /// </summary>
        public void Dispose()
        {
            _windowInfoManager.Dispose();
        }

        /// <summary>
        /// 获取Hmi窗口管理器
        /// </summary>
        public IHmiWindowManager WindowManager
        {
            // The same WindowInfoManager instance is exposed both here and as WindowManagerEditor,
            // so reads and edits see the same state.
            get { return _windowInfoManager; }
        }

        /// <summary>
        /// 获取Hmi窗口管理器编辑器
        /// </summary>
        public IHmiWindowManagerEditor WindowManagerEditor
        {
            get { return _windowInfoManager; }
        }

        /// <summary>
        /// 打开或激活窗体
        /// </summary>
        /// <param name="id">窗体ID</param>
        /// <param name="showSetting">是否显示"窗体属性设置":true-显示,不显示</param>
        public void OpenOrActiveWindow(Guid id, bool showSetting = false)
        {
            // Opening is delegated to the static HMIWindowService. FsDllNotFoundException is
            // rethrown to the caller, and any other exception also propagates unhandled.
            try
            {
                HMIWindowService.OpenHMIWindowById(id, showSetting);
            }
            catch (FsDllNotFoundException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 窗体是否已打开
        /// </summary>
        /// <param name="id">窗体ID</param>
        /// <returns>如果窗体已打开,返回true;否则返回false</returns>
        public bool IsWindowOpened(Guid id)
        {
            // The id goes through the window identifier check before the open view contents are
            // scanned for a model with the same UniqueId.
            FenviDor.Hmi.IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            return _workbench.ViewContentCollection.OfType<HMIWindowViewContent>().Any(t => t.Model.UniqueId == id);
        }

        /// <summary>
        /// 关闭并保存窗体
        /// </summary>
        /// <param name="id">Hmi窗体的ID</param>
        /// <param name="force">是否强制执行:true-强制执行,false-非强制执行</param>
        public void CloseAndSaveWindow(Guid id, bool force = false)
        {
            // A window that is not open is ignored, so closing an unknown id does nothing.
            var windowViewContent = this.GetWindowViewContent(id);
            if (windowViewContent == null) return;

            // With force, a dirty primary file is saved explicitly before CloseWindow(true) runs.
            // Without it, the false flag is passed straight to CloseWindow.
            if (force)
            {
                var primaryFile = windowViewContent.PrimaryFile;
                if (primaryFile.IsDirty)
                {
                    ICSharpCode.SharpDevelop.Commands.SaveFile.Save(primaryFile);
                }
                windowViewContent.WorkbenchWindow.CloseWindow(true);
            }
            else
            {
                windowViewContent.WorkbenchWindow.CloseWindow(false);
            }
        }

        public IEnumerable<IHmiWindowModel> GetAllOpenedWindows()
        {
            // Copies the array that GetOpenedWindows built on the UI thread, so the caller gets a
            // snapshot that later view changes do not affect.
            return GetOpenedWindows().ToList();
        }

        /// <summary>
        /// 获取窗体视图
        /// </summary>
        /// <param name="id">窗体ID</param>
        /// <returns>窗体视图，不存在则返回null</returns>
        [CanBeNull]
        private HMIWindowViewContent GetWindowViewContent(Guid id)
        {
            // Returns null when no open view has the id. SingleOrDefault throws if two open views
            // report the same UniqueId.
            return _workbench.ViewContentCollection.OfType<HMIWindowViewContent>().SingleOrDefault(t => t.Model.UniqueId == id);
        }

        /// <summary>
        /// 查询指定的主机的值
        /// </summary>
        /// <param name="locatingContext">要查询的主机</param>
        /// <param name="token">取消操作标记</param>
        /// <param name="errorCallback">错误回调处理</param>
        /// <param name="option">查询选项</param>
        /// <returns>操作任务</returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback, LocatingOption option = LocatingOption.Default)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (errorCallback == null) throw new ArgumentNullException("errorCallback");

            // Dequeue consumes the window frame, so viewContent.Locate only sees the frames that
            // address positions inside the window.
            var frame = locatingContext.Dequeue<WindowLocationFrame>();
            // The window is opened or activated first, so the position can be shown in its editor.
            var viewContent = HMIWindowService.OpenHMIWindowById(frame.WindowId);
            if (viewContent != null)
            {
                // ContextIdle priority queues the locate behind pending dispatcher work at higher
                // priority, such as the layout and loading of a view that has just opened.
                return MessageLoop.InvokeAsync(
                    () => viewContent.Locate(locatingContext, token, errorCallback, option),
                    DispatcherPriority.ContextIdle);
            }

            // When no view could be opened, an empty dispatcher task is returned so the caller
            // still gets a task that completes. errorCallback is not invoked on this path.
            return MessageLoop.InvokeAsync(() =>
            {
            });
        }

        /// <summary>
        /// 判断是否可定位
        /// </summary>
        /// <param name="locatingContext">要查询的主机</param>
        /// <returns>可以为true;不可定位为false</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // The window frame is dequeued here too, so the checker below receives only the frames
            // under the window.
            var windowFrame = locatingContext.Dequeue<WindowLocationFrame>();
            var windowId = windowFrame.WindowId;
            // An unknown window can never be located. A context with no frames left points at the
            // window itself, which exists, so it is locatable.
            if (!this.WindowManager.Exists(windowId)) return false;
            if (locatingContext.HasFrame == false) return true;

            // Uses the open editor's model when there is one, otherwise the model loaded from
            // file, so unsaved edits are checked against.
            var windowModel = GetWindowModel(windowId, windowFrame.WindowType);
            return _locationCheckerFactory.Create(windowModel).CanLocate(locatingContext);
        }

        private IHmiWindowModel GetWindowModel(Guid windowId, WindowType windowType)
        {
            return GetWindowModelCore(windowId, windowType);
        }

        private IHmiWindowModel GetWindowModelCore(Guid windowId, WindowType windowType)
        {
            // An open editor's model is preferred, so its unsaved changes are what callers see.
            var viewContent = GetWindowViewContent(windowId);
            if (viewContent != null) return viewContent.Model;

            // 未打开
            var file = HmiPathManager.Windows.GetWindowFileName(_project.ProjectInformation.ProjectDirectory, windowType, windowId);
            // The file path is built from the project directory, window type and id, so Attach
            // must have run. A missing file raises WindowNotExistsException instead of returning
            // null.
            if (!System.IO.File.Exists(file)) throw new WindowNotExistsException(windowId);
            return HmiWindowModel.Load(file);
        }

        /// <summary>
        /// 获取打开的窗体
        /// </summary>
        /// <returns>打开窗体数组</returns>
        private IEnumerable<HMIWindowInfo> GetOpenedWindows()
        {
            // The view collection belongs to the UI thread. InvokeIfRequired marshals the query
            // there, and ToArray materialises it before returning, so GetWindows can run from the
            // Task.Run worker in ForeachWindows.
            return _messageLoop.InvokeIfRequired(() => _workbench.ViewContentCollection.OfType<HMIWindowViewContent>().Select(t => t.Model).ToArray());
        }

        /// <summary>
        /// 查找文本
        /// </summary>
        /// <param name="option">搜索选项</param>
        /// <param name="progressMonitor">进度监控器,用于报告搜索进度</param>
        /// <param name="callback">回调，提供搜索得到结果</param>
        /// <returns>搜索任务</returns>
        public Task FindTextAsync(
            TextSearchOption option,
            IProgressMonitor progressMonitor,
            Action<TextSearchResult> callback)
        {
            if (option == null) throw new ArgumentNullException("option");
            if (progressMonitor == null) throw new ArgumentNullException("progressMonitor");
            if (callback == null) throw new ArgumentNullException("callback");

            // All windows are searched on a thread-pool worker, so callback runs on that thread
            // once per hit, in the order GetWindows returns windows. The returned task faults if
            // any searcher throws.
            return this.ForeachWindows(windowModel =>
            {
                // The root frame first, as the locating service reads it (an address hit's location starts the same).
                var windowFrame = windowModel.GetLocationFrame();
                var location = new Location().AppendNew(RootLocationTable.Windows).AppendNew(windowFrame);
                var textSearcher = _textSearcherFactory.Create(windowModel);
                foreach (var result in textSearcher.SearchText(option, location))
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// 替换文本
        /// </summary>
        /// <param name="locatingContext">定位上下文(已经查询到位置)</param>
        /// <param name="replacementText">替换文本</param>
        public void ReplaceText(LocatingContext locatingContext, string replacementText)
        {
            // Peek leaves the window frame in the context, so the replacer receives the context
            // exactly as it was located.
            var windowFrame = locatingContext.Peek<WindowLocationFrame>();
            // The resource string is used as the name of the design change group when the window
            // is open in an editor.
            this.OperateWindow(windowFrame.WindowId, windowFrame.WindowType, model =>
            {
                var textReplacer = _textReplacerFactory.Create(model);
                textReplacer.ReplaceText(locatingContext, replacementText);
            }, _stringParser.Parse(@"${res:HMI_Window_ReplaceTextAction}"));
        }

        /// <summary>
        /// 获取所有地址
        /// </summary>
        /// <returns>地址列表</returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            // Collects addresses from every window returned by GetWindows, which also rebuilds the
            // model cache. The result is empty when the project has no windows.
            var result = new List<IWritableAddress>();
            var hmiWindowModels = GetWindows();
            foreach (var model in hmiWindowModels)
            {
                result.AddRange(_componentAddressProviderFactory.Create(model).GetAddresses());
            }
            return result;
        }

        /// <summary>
        /// 查找地址
        /// </summary>
        /// <param name="option">查找选项</param>
        /// <param name="progressMonitor">进度监控器</param>
        /// <param name="callback">查找到的回调处理</param>
        /// <param name="parentLocation">父级位置</param>
        public void FindAddresses(AddressSearchOptions option, IProgressMonitor progressMonitor, Action<AddressSearchResult> callback, Location parentLocation , Guid? UniqueId)
        {
            if (option == null) throw new ArgumentNullException("option");
            if (progressMonitor == null) throw new ArgumentNullException("progressMonitor");
            if (callback == null) throw new ArgumentNullException("callback");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");
            // A CurrentWindow search with no current window (Guid.Empty, the value before any HMI
            // view was activated) returns without invoking the callback.
            if (option.SearchRange == (SearchRange.CurrentWindow))
            {
                if (Guid.Empty.Equals(this.CurrentWindow))
                {
                    return;
                }
            }
            
            // Ordering by type then id keeps the callback order the same on every run. GetWindows
            // also gives live models for open windows, so unsaved edits are searched.
            foreach (var model in GetWindows().OrderByTypeThenId())
            {
                // Both CurrentWindow and CurrentSelected ranges search only the window whose id
                // equals CurrentWindow and stop after it; every other range searches all windows
                // in type-then-id order.
                if (option.SearchRange == (SearchRange.CurrentWindow) || option.SearchRange == (SearchRange.CurrentSelected))
                {
                    if (model.UniqueId == this.CurrentWindow)
                    {
                        // UniqueId is passed to the provider unchanged. Each hit is rewrapped as a
                        // new AddressSearchResult with the same address and location.
                        foreach (var result in _componentAddressProviderFactory.Create(model).FindAddress(option, parentLocation,UniqueId))
                        {
                            callback.Invoke(new AddressSearchResult(result.Address, result.Location));
                        }
                        break;
                    }                    
                }                           
                else
                {
                    foreach (var result in _componentAddressProviderFactory.Create(model).FindAddress(option, parentLocation,UniqueId))
                    {
                        callback.Invoke(new AddressSearchResult(result.Address, result.Location));
                    }
                }                  
            }
        }

        /// <summary>
        /// 替换地址
        /// </summary>
        /// <param name="locatingContext">定位上下文(已定位)</param>
        /// <param name="options">替换选项</param>
        /// <returns>返回替换后的地址</returns>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Both arguments are checked here, unlike ReplaceText, which checks neither.
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (options == null) throw new ArgumentNullException("options");

            var windowFrame = locatingContext.Peek<WindowLocationFrame>();
            // OperateWindow runs the action synchronously, so result is assigned before it is
            // returned. It stays null if the provider returns null.
            IAddress result = null;
            this.OperateWindow(windowFrame.WindowId, windowFrame.WindowType, model =>
            {
                result = _componentAddressProviderFactory.Create(model).ReplaceAddress(locatingContext, options);
            }, _stringParser.Parse(@"${res:HMI_Window_ReplaceAddressAction}"));
            return result;
        }

        /// <summary>
        /// 替换地址
        /// </summary>
        /// <param name="locations">替换地址的定位器列表</param>
        /// <param name="options">替换选项</param>
        /// <param name="project">当前的工程</param>
        /// <param name="replacedAction">替换后的回调</param>
        public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options, IHmiProject project,Action<LocationParameter, IAddress> replacedAction)
        {
            // Frames[1] must be a WindowLocationFrame, otherwise the cast throws. Frame 0 is the
            // root-table entry, as FindTextAsync builds locations. Each group is applied in one
            // OperateWindow call, meaning one change group or one load-and-save. For example, A
            // and B in window W1 plus C in W2 give two calls and three replacedAction invocations.
            foreach (var pair in locations.GroupBy(t => (WindowLocationFrame)t.Location.Frames[1], t => t))
            {
                this.OperateWindow(pair.Key.WindowId, pair.Key.WindowType, model =>
                {
                    var provider = _componentAddressProviderFactory.Create(model);
                    foreach (var locationParameter in pair)
                    {
                        var locatingContext = new LocatingContext(locationParameter.Location, project);
                        // The untyped Dequeue drops the first frame, the root-table entry, so the
                        // context starts at the window frame, in the same way ReplaceAddress
                        // receives it.
                        locatingContext.Dequeue();
                        replacedAction.Invoke(locationParameter, provider.ReplaceAddress(locatingContext, options));
                    }
                }, _stringParser.Parse(@"${res:HMI_Window_ReplaceAddressAction}"));
            }
        }

        /// <summary>
        /// The loop runs on the thread pool. An exception from action stops the remaining windows
        /// and faults the returned task.
        /// </summary>
        private Task ForeachWindows(Action<IHmiWindowModel> action)
        {
            return Task.Run(() =>
            {
                foreach (var windowModel in this.GetWindows())
                {
                    action.Invoke(windowModel);
                }
            });
        }

        /// <summary>
        /// 获取所有窗体
        /// </summary>
        /// <returns>窗体模型的列表</returns>
        private IEnumerable<IHmiWindowModel> GetWindows(bool updateOpenedWindows = true)
        {
            // With updateOpenedWindows, open windows contribute their live editor models and
            // closed windows come from the cache or their files, closed ones first. For example,
            // W1 open and W2, W3 closed give [W2, W3, W1].
            List<IHmiWindowModel> hmiWindowModels = null;
            if (updateOpenedWindows)
            {
                var opendWindowInfos = GetOpenedWindows().ToList();

                HashSet<Guid> opendWindowIds = new HashSet<Guid>(opendWindowInfos.Select(t => t.UniqueId));
                //清除当前没打开窗口的缓存 
                if (!FsProjectService.IsShowBatchSetting)
                {
                    RemoveCacheOfWindow(opendWindowIds);
                }
                // IsClickReplaceAll forces fresh file loads for every closed window and is reset
                // at once, so it affects a single call only.
                if(FsProjectService.IsClickReplaceAll)
                {
                    hmiWindowModels = WindowManager.GetAllWindows().Where(t => !opendWindowIds.Contains(t.Settings.UniqueId)).Select(t => GetHmiWindowModelLoad(t.Settings)).ToList();
                    FsProjectService.IsClickReplaceAll = false;
                }else
                {
                    hmiWindowModels = WindowManager.GetAllWindows().Where(t => !opendWindowIds.Contains(t.Settings.UniqueId)).Select(t => GetHmiWindowModel(t.Settings)).ToList();
                }
                
                hmiWindowModels.AddRange(opendWindowInfos);
            }
            else
            {
                // Here open windows are not read from their views, so their models come from the
                // cache or the saved file like all the others.
                hmiWindowModels = WindowManager.GetAllWindows().Select(t => GetHmiWindowModel(t.Settings)).ToList();
            }
           
            // Duplicate ids keep the first model seen. The cache is replaced wholesale, so after
            // the first branch it holds the live editor models of open windows.
            Dictionary<Guid, IHmiWindowModel> allHmiWindowModels = new Dictionary<Guid, IHmiWindowModel>();
            foreach (var window in hmiWindowModels)
            {
                if (!allHmiWindowModels.ContainsKey(window.UniqueId))
                {
                    allHmiWindowModels.Add(window.UniqueId, window);
                }
            }
            CacheManager.Instance.AddCache("AllHmiWindowModels", new CacheObject<Dictionary<Guid, IHmiWindowModel>>(allHmiWindowModels, true));
            return hmiWindowModels;
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        private void RemoveCacheOfWindow(HashSet<Guid> guids)
        {
            //比较新旧 找到旧窗体 将窗体下的缓存清除
            try
            {
                // Removes cached models for windows that were open on the previous call but are
                // not open now, since their cached entry may be the live editor model rather than
                // the saved file. The remembered set is then replaced.
                foreach (var guid in OldOpendWindowIds)
                {
                    // For example, if the previous open set was {A, B} and it is now {B, C}, only
                    // A's cached model is removed. A still holds A's former editor model, which
                    // may differ from its saved file.
                    if (!guids.Contains(guid))
                    {
                        RemoveCachedWindowModel(guid);
                    }
                }
                OldOpendWindowIds.Clear();
                // The field now holds the caller's set itself, not a copy. It becomes the baseline
                // for the next call.
                OldOpendWindowIds = guids;
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Removes the window's model from the "AllHmiWindowModels" cache, if it is cached.
        /// </summary>
        private static void RemoveCachedWindowModel(Guid windowId)
        {
            // Does nothing when no cache exists or it holds another type. Otherwise the cached
            // dictionary is changed in place.
            var cache = CacheManager.Instance.GetCache("AllHmiWindowModels") as CacheObject<Dictionary<Guid, IHmiWindowModel>>;
            if (cache != null)
            {
                var cachedModels = cache.GetCacheObject();
                if (cachedModels != null)
                {
                    cachedModels.Remove(windowId);
                }
            }
        }

        /// <summary>
        /// 获取窗体模型
        /// </summary>
        /// <param name="windowSettings">窗体设置信息</param>
        /// <returns>窗体模型</returns>
        private IHmiWindowModel GetHmiWindowModel(IWindowSettings windowSettings)
        {
            IHmiWindowModel windowModel = null;

            // While the batch setting is shown, the cache is bypassed and every model is loaded
            // from its file.
            if (!FsProjectService.IsShowBatchSetting)
            {
                var cacheWindowModels = CacheManager.Instance.GetCache("AllHmiWindowModels") as CacheObject<Dictionary<Guid, IHmiWindowModel>>;
                if (cacheWindowModels == null)
                {
                    windowModel = HmiWindowModel.Load(windowSettings.ConfigFileName);
                }
                else
                {
                    var hmiWindowModels = cacheWindowModels.GetCacheObject();
                    // A cache miss loads from the file without adding the result to the cache;
                    // GetWindows rebuilds the cache afterwards anyway.
                    if (hmiWindowModels != null && hmiWindowModels.ContainsKey(windowSettings.UniqueId))
                    {
                        windowModel = hmiWindowModels[windowSettings.UniqueId];
                    }
                    else
                    {
                        windowModel = HmiWindowModel.Load(windowSettings.ConfigFileName);
                    }
                }
            }
            else
            {
                windowModel = HmiWindowModel.Load(windowSettings.ConfigFileName);
            }

            return windowModel;
        }

        /// <summary>
        /// Always loads from the file, ignoring the cache. GetWindows uses it when
        /// IsClickReplaceAll is set.
        /// </summary>
        private IHmiWindowModel GetHmiWindowModelLoad(IWindowSettings windowSettings)
        {
            return HmiWindowModel.Load(windowSettings.ConfigFileName);
        }

        /// <summary>
        /// 操作窗体
        /// </summary>
        /// <param name="windowId">窗体ID</param>
        /// <param name="windowType">窗体类型</param>
        /// <param name="action">操作窗体动作</param>
        /// <param name="title">控件组名称</param>
        public void OperateWindow(Guid windowId, WindowType windowType, Action<IHmiWindowModel> action, string title)
        {
            if (action == null) throw new ArgumentNullException("action");
            // The id check and the null check on action both happen before any view or file is
            // touched.
            FenviDor.Hmi.IdentifierConstraint.Windows.CheckIdArgument(windowId, "windowId");

            var windowViewContent = GetWindowViewContent(windowId);
            if (windowViewContent != null)
            {
                // For an open window, the action edits the live model inside a change group named
                // by title. Commit is reached only if the action returns normally.
                using (var changeGroup = windowViewContent.DesignContext.OpenGroup(title, new ICSharpCode.WpfDesign.DesignItem[0]))
                {
                    action(windowViewContent.Model);
                    changeGroup.Commit();
                }
            }
            else
            {
                // For a closed window, the file is loaded, changed and saved back to the same
                // path, so an exception from the action leaves the file unsaved.
                var fileName = HmiPathManager.Windows.GetWindowFileName(this._project.ProjectInformation.ProjectDirectory, windowType, windowId);
                var model = HmiWindowModel.Load(fileName);
                action(model);
                model.SaveTo(fileName);
                // Dropping the cache entry makes the next GetHmiWindowModel reload the saved file
                // instead of returning the model cached before the edit.
                RemoveCachedWindowModel(windowId);
            }
        }

        /// <summary>
        /// 获取所有窗体
        /// </summary>
        /// <returns>窗体模型的列表</returns>
        public IEnumerable<IHmiWindowModel> GetAllWindows(bool updateOpenedWindows = true)
        {
            // Public entry point to GetWindows, so callers also trigger the cache rebuild
            // described there.
            return GetWindows(updateOpenedWindows);
        }

        public Size GetCurrentActiveWindowSize()
        {
            // Uses the active view rather than CurrentWindow, so a non-HMI active view gives (0,
            // 0) even when CurrentWindow still holds an earlier window's id.
            var view = ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.ActiveViewContent as HMIWindowViewContent;
            if (view == null)
            {
                return new Size(0, 0);
            }
            return new Size(
                view.Model.Width,
                view.Model.Height
                );
        }
        /// <summary>
        /// Stays Guid.Empty until an HMI window view is first activated. Only the workbench handler
        /// sets it.
        /// </summary>
        public Guid CurrentWindow { get; private set; }


        public Guid CreateBasicWindow()
        {
            // Creates a Basic window without opening an editor and returns the id that
            // HMIWindowService gives it.
            return HMIWindowService.CreateWindowWithoutOpen(WindowType.Basic);
        }

        public IHmiWindowModel GetWindowsById(Guid id)
        {
            // Always loads a fresh model from the file, ignoring open editors and the cache. Any
            // exception, such as an unknown id, yields null.
            try
            {
                return FenviDor.Hmi.Models.Window.HmiWindowModel.Load(HMIWindowService.GetWindowsById(id).ConfigFileName);
            }
            catch
            {
                return null;
            }
        }
    }
}
