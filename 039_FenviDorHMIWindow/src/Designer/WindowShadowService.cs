/*
 * Caches one shadow object per window id and hands out disposable results that count references to
 * it. A shadow is detached and dropped when the last of its results is disposed, or when its
 * window leaves the basic window collection. AttachCore must run before GetWindowShadow, since it
 * creates the two dictionaries and subscribes to collection changes; DetachCore detaches every
 * live shadow and unsubscribes. The nested result class shares both dictionaries, incrementing a
 * count when it is constructed and decrementing it on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Model;
using FenviDor.Hmi;
using FenviDor.Hmi.Window;
using FenviDor.Project;

namespace FenviDor.HMI.Window.Designer {
    internal class WindowShadowService : RemovableService, IWindowShadowService {
        private readonly FsProject _project;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Holds the cached shadows by window id; it is null before AttachCore and after
        /// DetachCore.
        /// </summary>
        private Dictionary<Guid, WindowShadow> _shadows;
        private readonly Guid _publicWindowId;
        private readonly IHmiWindowService _windowService;
        /// <summary>
        /// Counts the results handed out per window id; an entry is created and removed together
        /// with its shadow entry.
        /// </summary>
        private Dictionary<Guid, int> _shadowRefs;

        public WindowShadowService([NotNull]FsProject project, [NotNull]ILoggingService loggingService) {
            if(project == null) {
                throw new ArgumentNullException("project");
            }
            if(loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }
            _project = project;
            _loggingService = loggingService;
            _windowService = _project.ProjectContext.Services.WindowService;
            // The public window id is read once here, and CanAttach compares against it.
            _publicWindowId = _windowService.WindowManager.PublicWindow.Settings.UniqueId;
        }

        /// <summary>
        /// Each call returns a new result that adds one reference, even on a cache hit. For
        /// example, two calls for the same id share one WindowShadow and leave its count at 2.
        /// </summary>
        public IWindowShadowResult GetWindowShadow(Guid windowId) {
            IdentifierConstraint.Windows.CheckIdArgument(windowId, "windowId");
            VerifyAttached();
            if(!CanAttach(windowId)) {
                throw new InvalidOperationException("Not supported window type.");
            }
            if(_shadows.ContainsKey(windowId)) {
                _loggingService.Debug(string.Format("Get shadow window:{0} successed from cache.", windowId));
                return new WindowShadowResult(_shadows[windowId], this, _loggingService);
            }
            var shadow = new WindowShadow(_project, windowId, _loggingService);
            // The shadow is attached before it is cached, so if Attach throws, nothing is stored.
            shadow.Attach();
            _loggingService.Debug(string.Format("Get shadow window:{0} successed.", windowId));
            _shadows.Add(windowId, shadow);
            return new WindowShadowResult(_shadows[windowId], this, _loggingService);
        }

#region Overrides of RemovableService

        protected override void AttachCore() {
            base.AttachCore();
            // Each attach starts with empty dictionaries, so shadows and counts from an earlier
            // attach are not reused.
            _shadows = new Dictionary<Guid, WindowShadow>();
            _shadowRefs = new Dictionary<Guid, int>();
            ((INotifyCollectionChanged)_windowService.WindowManager.BasicWindows).CollectionChanged += BasicWindows_CollectionChanged;
        }

        protected override void DetachCore() {
            base.DetachCore();
            // Runs before _shadows is set to null because it iterates that dictionary.
            DisposeAllWindows();
            _shadows = null;
            _shadowRefs = null;
            ((INotifyCollectionChanged)_windowService.WindowManager.BasicWindows).CollectionChanged -= BasicWindows_CollectionChanged;
        }

        /// <summary>
        /// Add and Replace are only logged and create no shadows. Remove drops the shadows of the
        /// old items. Reset carries no old items, so every cached id is checked again with
        /// CanAttach instead.
        /// </summary>
        private void BasicWindows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) {
                _loggingService.Error("The shadow window added,but not handled.");
            }
            if(e.Action == NotifyCollectionChangedAction.Remove) {
                var windows = e.OldItems.OfType<IWindowInformation>();
                foreach(var window in windows) {
                    var id = window.Settings.UniqueId;
                    Remove(id);
                }
            }
            if(e.Action == NotifyCollectionChangedAction.Reset) {
                // ToList takes a copy so that Remove can change _shadows during the loop.
                var removedWindowsFromShadows = _shadows.Where(t => !CanAttach(t.Key)).ToList();
                foreach(var removedWindowPair in removedWindowsFromShadows) {
                    Remove(removedWindowPair.Key);
                }
            }
        }

        /// <summary>
        /// Does nothing for an id with no cached shadow. Because the count is removed as well,
        /// results still held for this id later find no entry in Dispose and return early.
        /// </summary>
        private void Remove(Guid id) {
            WindowShadow oldShadow;
            if(!_shadows.TryGetValue(id, out oldShadow)) {
                return;
            }
            oldShadow.Detach();
            _shadowRefs.Remove(id);
            _shadows.Remove(id);
            _loggingService.Debug(string.Format("The window{0} shadow removed,because the target window removed.", id));
        }

        /// <summary>
        /// Accepts the public window or any id that the window manager reports as an existing basic
        /// window.
        /// </summary>
        private bool CanAttach(Guid windowId) {
            return _publicWindowId==windowId || _windowService.WindowManager.Exists(WindowType.Basic, windowId);
        }

#endregion

        private void DisposeAllWindows() {
            // Only shadows that are still attached are detached; the dictionaries themselves are
            // not cleared here.
            foreach(var shadowPair in _shadows.Where(t=>t.Value.IsAttached)) {
                shadowPair.Value.Detach();
            }
            _loggingService.Debug("Shadow windows service disposed.");
        }

        private class WindowShadowResult:IWindowShadowResult {
            private readonly WindowShadowService _windowShadowService;
            private readonly ILoggingService _loggingService;
            private readonly WindowShadow _shadow;

            public WindowShadowResult(WindowShadow shadow,WindowShadowService windowShadowService,ILoggingService loggingService) {
                _shadow = shadow;
                _windowShadowService = windowShadowService;
                _loggingService = loggingService;
                // The first result for an id stores a count of 1, and each later result adds one
                // to the stored count.
                var refs = windowShadowService._shadowRefs;
                var id = _shadow.WindowId;
                var newRefCount = 1;
                if(!refs.ContainsKey(_shadow.WindowId)) {
                    refs.Add(id,newRefCount );
                }else {
                    newRefCount = refs[id] + 1;
                    refs[id] = newRefCount;
                }
                loggingService.Debug(string.Format("The Shadow:{0} gotted.The ref count is {1}.",id,newRefCount ));
            }
        
            #region Implementation of IDisposable

            public void Dispose() {
                var windowId = _shadow.WindowId;
                // The shadow may already be gone, or replaced by a newer one, because its window was
                // deleted, so there is no count left to decrement and this result does nothing.
                if(!_windowShadowService._shadows.ContainsKey(windowId) || _windowShadowService._shadows[windowId] != _shadow) {
                    _loggingService.Debug("The shadow window may be removed.");
                    return;
                }
                
                var refs = _windowShadowService._shadowRefs;
                // For example, a count of 2 drops to 1 and the shadow stays cached; a count of 1
                // drops to 0 and Remove detaches and uncaches the shadow.
                var oldRefCount = refs[windowId] - 1;
                refs[windowId] = oldRefCount;
                if(oldRefCount == 0) {
                    _windowShadowService.Remove(windowId);
                }
                _loggingService.Debug(string.Format("The Shadow:{0} disposed.The ref count is {1}.", windowId,oldRefCount));
            }

            #endregion
            #region Implementation of IWindowShadowResult

            /// <summary>
            /// Exposes the shadow this result was created for, through the interface only.
            /// </summary>
            IWindowShadow IWindowShadowResult.Shadow {
                get {
                    return _shadow;
                }
            }

            #endregion
        }
    }
}
