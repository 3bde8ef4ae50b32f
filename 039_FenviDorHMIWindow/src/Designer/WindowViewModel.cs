using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Window;
using FenviDor.Project;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// What the window designer shows behind the edited window (the data context of its background template): the
    /// window itself, and the shadows of the windows it is shown over, from the project's shadow service. A basic window
    /// shows the public window's shadow when the designer options ask for it (ShowPublicWindowShadow), and any window
    /// shows its bottom, middle and top cascaded windows' shadows when they ask for those (ShowBackgroundWindowShadow).
    /// The shadows follow the window's cascaded windows and the options until disposed.
    /// </summary>
    public class WindowViewModel : PropertyChangedBase, IDisposable
    {
        private readonly FsProject _project;
        private readonly IWindowDesignerOptions _options;
        private readonly Dictionary<string, IWindowShadowResult> _shadows = new Dictionary<string, IWindowShadowResult>();

        public WindowViewModel([NotNull] HMIWindowInfo window, [NotNull] FsProject project, [NotNull] IWindowDesignerOptions options)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            if (project == null) throw new ArgumentNullException(nameof(project));
            if (options == null) throw new ArgumentNullException(nameof(options));
            Window = window;
            _project = project;
            _options = options;
            Window.PropertyChanged += OnChanged;
            _options.PropertyChanged += OnChanged;
            UpdateShadows();
        }

        public HMIWindowInfo Window { get; }

        public Visual PublicWindowShadow => Get(nameof(PublicWindowShadow));

        public Visual BottomCascadedWindowShadow => Get(nameof(BottomCascadedWindowShadow));

        public Visual MiddleCascadedWindowShadow => Get(nameof(MiddleCascadedWindowShadow));

        public Visual TopCascadedWindowShadow => Get(nameof(TopCascadedWindowShadow));

        private Visual Get(string name)
        {
            IWindowShadowResult result;
            return _shadows.TryGetValue(name, out result) ? result.Shadow.Shadow : null;
        }

        private void OnChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateShadows();
        }

        private void UpdateShadows()
        {
            var windows = _project.ProjectContext.Services.WindowService.WindowManager;
            var publicWindow = windows.PublicWindow;
            Show(nameof(PublicWindowShadow), _options.ShowPublicWindowShadow && Window.Type == WindowType.Basic && publicWindow != null
                ? publicWindow.Settings.UniqueId : Guid.Empty);
            var background = _options.ShowBackgroundWindowShadow;
            // A cascaded window is a basic window; one since deleted shows nothing (the window's rules report it).
            Func<Guid, Guid> basic = id => background && id != Guid.Empty && windows.Exists(WindowType.Basic, id) ? id : Guid.Empty;
            Show(nameof(BottomCascadedWindowShadow), basic(Window.BottomCascadedWindow));
            Show(nameof(MiddleCascadedWindowShadow), basic(Window.MiddleCascadedWindow));
            Show(nameof(TopCascadedWindowShadow), basic(Window.TopCascadedWindow));
        }

        /// <summary>Holds the shadow of the window of the id under the name (none for an empty id or the window itself).</summary>
        private void Show(string name, Guid windowId)
        {
            IWindowShadowResult result;
            _shadows.TryGetValue(name, out result);
            if (windowId == Window.UniqueId)
                windowId = Guid.Empty;
            if ((result == null ? Guid.Empty : result.Shadow.WindowId) == windowId)
                return;
            result?.Dispose();
            _shadows.Remove(name);
            if (windowId != Guid.Empty)
                _shadows[name] = _project.ProjectContext.Services.GetRequiredService<IWindowShadowService>().GetWindowShadow(windowId);
            NotifyOfPropertyChange(name);
        }

        public void Dispose()
        {
            Window.PropertyChanged -= OnChanged;
            _options.PropertyChanged -= OnChanged;
            foreach (var result in _shadows.Values)
                result.Dispose();
            _shadows.Clear();
        }
    }
}
