/*
 * Keeps an in-memory index of an HMI project's windows, grouped by WindowType, in two parallel
 * structures: a per-type dictionary keyed by window id for lookups, and a per-type observable
 * collection exposed read-only for binding. Initialize must run first; it builds both structures,
 * loads each window file found in the project directory, and subscribes to window create/delete
 * events and to workbench view open/close. While a window's editor view is open, its entry points
 * at the live editor model; when the view closes, the entry is swapped back to a fixed snapshot.
 * Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Window;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Workbench;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.DAL;
using IWorkbench = FenviDor.Workbench.IWorkbench;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Read queries come through IHmiWindowManager, and drop-down or right-down replacement comes
    /// through IHmiWindowManagerEditor; all of them need Initialize to have run first.
    /// </summary>
    internal class WindowInfoManager : IDisposable, IHmiWindowManager, IHmiWindowManagerEditor
    {
        private readonly ILoggingService _loggingService;
        private readonly IWorkbench _workbench;
        private Hmi.Project.IHmiProject _hmiProject;
        private IWindowInformation _dropDownWindow;
        private IWindowInformation _rightDownWindow;
        /// <summary>
        /// Per-type map from window UniqueId to its entry; AddWindowInformation and
        /// RemoveWindowInformation always update this map and _hashedObaservableWindows together so
        /// the two stay in step.
        /// </summary>
        private Dictionary<WindowType, Dictionary<Guid, WindowInformation>> _hashedWindows;
        private Dictionary<WindowType, ObservableCollection<IWindowInformation>> _hashedObaservableWindows;

        /// <summary>
        /// Only stores the services; the window maps stay null until Initialize is called.
        /// </summary>
        public WindowInfoManager([NotNull]ILoggingService loggingService, [NotNull]IWorkbench workbench)
        {
            if (loggingService == null) throw new ArgumentNullException("loggingService");
            if (workbench == null) throw new ArgumentNullException("workbench");
            _loggingService = loggingService;
            _workbench = workbench;
        }

        public void Initialize([NotNull]Hmi.Project.IHmiProject hmiProject)
        {
            if (hmiProject == null) throw new ArgumentNullException("hmiProject");
            _hmiProject = hmiProject;
            // One empty bucket is created per window type, so indexing by any of these six types
            // always finds a bucket; a second call replaces all buckets with new, empty ones.
            _hashedWindows = new Dictionary<WindowType, Dictionary<Guid, WindowInformation>>(5)
                {
                    {WindowType.Basic, new Dictionary<Guid, WindowInformation>()},
                    {WindowType.Keyboard, new Dictionary<Guid, WindowInformation>()},
                    {WindowType.DropDown, new Dictionary<Guid, WindowInformation>()},
                    {WindowType.RightDown, new Dictionary<Guid, WindowInformation>()},
                    {WindowType.Public, new Dictionary<Guid, WindowInformation>()},
                    {WindowType.System, new Dictionary<Guid, WindowInformation>()}
                };
            _hashedObaservableWindows = new Dictionary<WindowType, ObservableCollection<IWindowInformation>>(5)
                {
                    {WindowType.Basic, new ObservableCollection<IWindowInformation>()},
                    {WindowType.Keyboard, new ObservableCollection<IWindowInformation>()},
                    {WindowType.DropDown, new ObservableCollection<IWindowInformation>()},
                    {WindowType.RightDown, new ObservableCollection<IWindowInformation>()},
                    {WindowType.Public, new ObservableCollection<IWindowInformation>()},
                    {WindowType.System, new ObservableCollection<IWindowInformation>()}
                };
            // These wrappers view the same collections that AddWindowInformation and
            // RemoveWindowInformation change, so bound views see adds and removes; the DropDown,
            // RightDown and Public buckets get no wrapper.
            BasicWindows = new ReadOnlyObservableCollection<IWindowInformation>(_hashedObaservableWindows[WindowType.Basic]);
            KeyboardWindows = new ReadOnlyObservableCollection<IWindowInformation>(_hashedObaservableWindows[WindowType.Keyboard]);
            SystemWindows = new ReadOnlyObservableCollection<IWindowInformation>(_hashedObaservableWindows[WindowType.System]);
            // Windows are loaded before the create/delete handlers are attached, so loading never
            // goes through those handlers.
            InitWindowInformations();
            // Detaching before attaching keeps a repeated Initialize, as GetAllWindows can
            // trigger, from subscribing the handlers twice.
            HMIWindowService.WindowCreated-= HMIWindowServiceOnWindowCreated;
            HMIWindowService.WindowDeleted -= HMIWindowServiceOnWindowDeleted;
            HMIWindowService.WindowCreated += HMIWindowServiceOnWindowCreated;
            HMIWindowService.WindowDeleted += HMIWindowServiceOnWindowDeleted;
        }

        /// <summary>
        /// A window created elsewhere is indexed as a fixed snapshot of its settings; if its id is
        /// already present in that type's bucket, nothing is added.
        /// </summary>
        void HMIWindowServiceOnWindowCreated(object sender, HmiWindowEventArgs e)
        {
            var windowInformation = new WindowInformation();
            windowInformation.Settings = new WindowSettingsFixed(e.Window);
            AddWindowInformation(windowInformation);
        }

        void HMIWindowServiceOnWindowDeleted(object sender, HmiWindowEventArgs e)
        {
            // The window's own Type and UniqueId select the bucket and the entry to drop from both
            // structures.
            RemoveWindowInformation(e.Window.Type, e.Window.UniqueId);
        }

        public IWindowInformation PublicWindow { get; private set; }

        public IWindowInformation DropDownWindow
        {
            get { return _dropDownWindow; }
            // Setting the same reference does nothing. A non-null value must be a
            // WindowInformation, and it is added to the index. The previous window is not removed
            // here, because ChangeDropDownWindow removes it before assigning. The change event
            // also fires when the value is set to null.
            private set
            {
                if (_dropDownWindow == value)
                {
                    return;
                }
                if (value != null)
                {
                    AddWindowInformation((WindowInformation)value);
                }
                _dropDownWindow = value;
                OnDropDownWindowChanged(new DropDownWindowChangedEventArgs(value));
            }
        }

        public event EventHandler<DropDownWindowChangedEventArgs> DropDownWindowChanged;

        /// <summary>
        /// Works the same way as DropDownWindow, but for the right-down slot and its own change
        /// event.
        /// </summary>
        public IWindowInformation RightDownWindow
        {
            get { return _rightDownWindow; }
            private set
            {
                if (_rightDownWindow == value)
                {
                    return;
                }
                if (value != null)
                {
                    AddWindowInformation((WindowInformation)value);
                }
                _rightDownWindow = value;
                OnRightDownWindowChanged(new RightDownWindowChangedEventArgs(value));
            }
        }

        public event EventHandler<RightDownWindowChangedEventArgs> RightDownWindowChanged;

        public ReadOnlyObservableCollection<IWindowInformation> BasicWindows { get; private set; }

        /// <summary>
        /// 键盘窗口集合
        /// </summary>
        public ReadOnlyObservableCollection<IWindowInformation> KeyboardWindows { get; private set; }

        /// <summary>
        /// 系统窗口。
        /// </summary>
        public ReadOnlyObservableCollection<IWindowInformation> SystemWindows { get; private set; }

        /// <summary>
        /// Returns the live dictionary values, so the result reflects later adds and removes.
        /// </summary>
        public IEnumerable<IWindowInformation> GetWindows(WindowType windowType)
        {
            return _hashedWindows[windowType].Values;
        }

        /// <summary>
        /// If any window file fails to load, the error is logged with its file name and rethrown,
        /// which stops initialization partway.
        /// </summary>
        private void InitWindowInformations()
        {
            foreach (var xmlWindowFileName in HmiPathManager.Windows.GetWindowFileNames(_hmiProject.ProjectInformation.ProjectDirectory))
            {
                try
                {
                    AddWindowInformation(new WindowInformation { Settings = new WindowSettingsFromFile(xmlWindowFileName) });
                }
                catch (Exception e)
                {
                    _loggingService.Error(@"Load window information failed." + @"The file name is " + xmlWindowFileName, e);
                    throw;
                }
            }

            try
            {
                // The project must contain at least one Public window. First throws on an empty
                // bucket, and that is turned into a lost-file exception whose Path is the
                // localized public-window node name.
                PublicWindow = _hashedWindows[WindowType.Public].Values.First();
                
            }
            catch (Exception)
            {
                throw new FsProjectFileLostException()
                {
                    Path = StringParser.Parse("${res:FenviDor.Components.PublicHMIWindowNode.Name}")
                };
            }

            // Drop-down and right-down windows are optional and become null when absent. They are
            // written to the fields rather than through the setters, so no change events fire and
            // nothing is added twice.
            _dropDownWindow = _hashedWindows[WindowType.DropDown].Values.FirstOrDefault();
            _rightDownWindow = _hashedWindows[WindowType.RightDown].Values.FirstOrDefault();
            _workbench.ViewOpened -= WorkbenchOnViewOpened;
            _workbench.ViewClosed -= WorkbenchOnViewClosed;
            _workbench.ViewOpened += WorkbenchOnViewOpened;
            _workbench.ViewClosed += WorkbenchOnViewClosed;
        }

        /// <summary>
        /// An id that is already indexed for its type is silently ignored.
        /// </summary>
        private void AddWindowInformation(WindowInformation windowInformation)
        {
            try
            {
                var settings = windowInformation.Settings;
                if (!_hashedWindows[settings.Type].Keys.Contains(settings.UniqueId))
                {
                    _hashedWindows[settings.Type].Add(settings.UniqueId, windowInformation);
                    _hashedObaservableWindows[settings.Type].Add(windowInformation);
                }
                
              
            }
            catch (Exception)
            {
                // Any exception raised while indexing is reported as a duplicate-window error
                // naming the file the window maps to. For example, a Public window with id G gives
                // <ProjectDirectory>\HMI\Frame\Common\G.wcfg. A type not listed here leaves the
                // folder part empty.
                var settings = windowInformation.Settings;
                string dirPath = string.Empty;

                switch (settings.Type)
                {
                    case WindowType.Basic:
                        dirPath = @"HMI\Frame\Basic";
                        break;
                    case WindowType.Keyboard:
                        dirPath = @"HMI\Frame\Keyboard";
                        break;
                    case WindowType.Public:
                        dirPath = @"HMI\Frame\Common";
                        break;
                    case WindowType.System:
                        dirPath = @"HMI\Frame\System";
                        break;
                    case WindowType.DropDown:
                        dirPath = @"HMI\Frame\DropDown";
                        break;
                    case WindowType.RightDown:
                        dirPath = @"HMI\Frame\RightDown";
                        break;
                }

                var fileName = Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, dirPath,
                    settings.UniqueId + ".wcfg");
                throw new FsDuplicateDataExcption(StringParser.Parse("${res:FsException_DuplicateWindowException}").FormatWith(fileName));
            }
        }

        /// <summary>
        /// The dictionary entry is removed by key; the observable entry is located by matching
        /// Settings.UniqueId, because the collection is not keyed.
        /// </summary>
        private void RemoveWindowInformation(WindowType windowType, Guid id)
        {
            _hashedWindows[windowType].Remove(id);
            var observableCollection = _hashedObaservableWindows[windowType];
            observableCollection.RemoveAt(observableCollection.FindIndex(t => t.Settings.UniqueId == id));
        }

        /// <summary>
        /// Only HMI window views matter here. A view opened for a window that is not indexed is an
        /// error, because every editable window is expected to have been loaded or created first.
        /// </summary>
        private void WorkbenchOnViewOpened(object sender, ViewContentEventArgs e)
        {
            var hmiWindowViewContent = e.Content as HMIWindowViewContent;
            if (hmiWindowViewContent != null)
            {
                var model = hmiWindowViewContent.Model;
                WindowInformation windowInformation;
                if (!_hashedWindows[model.Type].TryGetValue(model.UniqueId, out windowInformation))
                {
                    throw new InvalidOperationException(@"The window " + model.UniqueId + @" is missing.");
                }
                // The entry now shares the editor's live model, so readers of Settings see unsaved
                // edits while the view is open.
                windowInformation.Settings = model;
            }
        }

        /// <summary>
        /// A missing entry is ignored here rather than thrown, since the window may have been
        /// deleted while its view was open.
        /// </summary>
        private void WorkbenchOnViewClosed(object sender, ViewContentEventArgs e)
        {
            var hmiWindowViewContent = e.Content as HMIWindowViewContent;
            if (hmiWindowViewContent != null)
            {
                var model = hmiWindowViewContent.Model;
                WindowInformation windowInformation;
                if (!_hashedWindows[model.Type].TryGetValue(model.UniqueId, out windowInformation))
                {
                    return;
                }
                // The entry is detached from the editor model by taking a fixed snapshot of its
                // current state.
                windowInformation.Settings = new WindowSettingsFixed(model);
            }
        }
        #region IDisposable

        /// <summary>
        /// Only the event subscriptions are released; the indexed windows and collections are left
        /// as they are.
        /// </summary>
        public void Dispose()
        {
            _workbench.ViewOpened -= WorkbenchOnViewOpened;
            _workbench.ViewClosed -= WorkbenchOnViewClosed;
            HMIWindowService.WindowCreated -= HMIWindowServiceOnWindowCreated;
            HMIWindowService.WindowDeleted -= HMIWindowServiceOnWindowDeleted;
        }

        #endregion

        #region IHmiWindowManager 成员

        public bool HasWindows(WindowType windowType)
        {
            return GetWindows(windowType).Any();
        }

        /// <summary>
        /// Scans every type bucket, because the caller gives no type.
        /// </summary>
        public bool Exists(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            return _hashedWindows.Any(t => t.Value.ContainsKey(id));
        }

        public bool Exists(WindowType windowType, Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            return _hashedWindows[windowType].ContainsKey(id);
        }

        /// <summary>
        /// Returns null when no bucket holds the id; if several did, the first bucket in dictionary
        /// enumeration order wins.
        /// </summary>
        public IWindowInformation TryGetWindow(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            return _hashedWindows.Where(hashedWindow => hashedWindow.Value.ContainsKey(id))
                .Select(hashedWindow => hashedWindow.Value[id])
                .FirstOrDefault();
        }

        public IWindowInformation TryGetWindow(Guid id, WindowType type)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            var hashedWindows = _hashedWindows[type];
            if (!hashedWindows.ContainsKey(id))
            {
                return null;
            }
            return hashedWindows[id];
        }

        /// <summary>
        /// Unlike GetWindow(id, type), a miss here shows a localized message to the user and
        /// returns null instead of throwing.
        /// </summary>
        public IWindowInformation GetWindow(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            var windowInformation = _hashedWindows.Where(hashedWindow => hashedWindow.Value.ContainsKey(id))
                .Select(hashedWindow => hashedWindow.Value[id])
                .FirstOrDefault();
            if (windowInformation == null)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.Components.HMIWindowNode.NoValue}"));
            }
            return windowInformation;
        }

        public IWindowInformation GetWindow(Guid id, WindowType type)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            var hashedWindows = _hashedWindows[type];
            if (!hashedWindows.ContainsKey(id))
            {
                throw new WindowNotExistsException(id);
            }
            return hashedWindows[id];
        }

        public IEnumerable<IWindowInformation> GetAllWindows()
        {
            // While this flag is set, Initialize rebuilds everything from disk before the list is
            // built. That assigns new BasicWindows, KeyboardWindows and SystemWindows instances,
            // so views still bound to the old ones stop receiving updates. The flag is then
            // cleared so the rebuild runs once.
            if (SystemSettingDAL.isRunChange6300)
            {
                Initialize(_hmiProject);
                SystemSettingDAL.isRunChange6300 = false;
            }
            // The result is copied into a list, so later index changes do not affect it.
            return _hashedWindows.SelectMany(hashedWindow => hashedWindow.Value.Values).Cast<IWindowInformation>().ToList();
        }

        #endregion

        #region IHmiWindowManagerEditor 成员

        /// <summary>
        /// The old drop-down entry is removed from the index before the new one is added by the
        /// setter. Each non-null argument is wrapped in a new WindowInformation, which never equals
        /// the current reference, so the change event always fires. Passing null when no drop-down
        /// window exists changes nothing and raises no event.
        /// </summary>
        public void ChangeDropDownWindow(IWindowSettings dropDownWindow)
        {
            if (DropDownWindow != null)
            {
                RemoveWindowInformation(DropDownWindow.Settings.Type, DropDownWindow.Settings.UniqueId);
            }
            DropDownWindow = dropDownWindow == null
                                       ? null
                                       : new WindowInformation { Settings = dropDownWindow };
        }

        protected virtual void OnDropDownWindowChanged(DropDownWindowChangedEventArgs e)
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            var handler = DropDownWindowChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Mirrors ChangeDropDownWindow for the right-down slot: the old entry is removed first,
        /// then the setter indexes the new one and raises its event.
        /// </summary>
        public void ChangeRightDownWindow(IWindowSettings rightDownWindow)
        {
            if (RightDownWindow != null)
            {
                RemoveWindowInformation(RightDownWindow.Settings.Type, RightDownWindow.Settings.UniqueId);
            }
            RightDownWindow = rightDownWindow == null
                                       ? null
                                       : new WindowInformation { Settings = rightDownWindow };
        }

        protected virtual void OnRightDownWindowChanged(RightDownWindowChangedEventArgs e)
        {
            // Same local-copy pattern as OnDropDownWindowChanged.
            var handler = RightDownWindowChanged;
            if (handler != null) handler(this, e);
        }

        #endregion
    }
}
