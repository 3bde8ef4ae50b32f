/*
 * Exposes the root visual of a window's design content as View and raises a property-change
 * notification when it changes. If the content is already loaded, the constructor takes the view
 * at once. Every later Loaded event takes it again, so a reload replaces View. Dispose
 * unsubscribes from Loaded and logs the window id, but leaves View as it is.
 */
using System;
using System.Linq.Expressions;
using Torvoto.Annotations;
using Torvoto.Model;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using ICSharpCode.WpfDesign.AddIn;
using System.Windows.Media;
using FenviDor.GraphicsDesigner;

namespace FenviDor.HMI.Window
{
    internal class RealWindowViewProvider : PropertyChangedBase, IWindowViewProvider
    {
        private readonly HMIWindowViewContent _windowViewContent;
        private readonly ILoggingService _loggingService;
        private readonly Guid _windowId;

        private Visual _view;
        public Visual View { get { return _view; } private set
        {
            // Assigning the same visual again, for example when Loaded repeats with an unchanged
            // root, raises no notification.
            if (Equals(value, _view)) return;
            _view = value;
            this.NotifyOfPropertyChange(() => View);
        } }

        public RealWindowViewProvider([NotNull] HMIWindowViewContent windowViewContent, [NotNull] ILoggingService loggingService)
        {
            if (windowViewContent == null) throw new ArgumentNullException("windowViewContent");
            if (loggingService == null) throw new ArgumentNullException("loggingService");
            _windowViewContent = windowViewContent;
            _loggingService = loggingService;
            // The id is captured once, so the constructor and Dispose log messages name the same
            // window.
            _windowId = windowViewContent.Model.UniqueId;
            loggingService.Debug(string.Format("Init RealWindowViewProvider.The window id is:{0}.", _windowId));
            if (windowViewContent.IsLoaded)
            {
                this.View = windowViewContent.DesignContext.RootItem.View;
            }
            // It subscribes even when the content is already loaded, so later loads still update
            // View.
            this._windowViewContent.Loaded += this.WindowViewContentLoaded;
        }

        private void WindowViewContentLoaded(object sender, EventArgs e)
        {
            this.View = _windowViewContent.DesignContext.RootItem.View;
        }

        public void Dispose()
        {
            this._windowViewContent.Loaded -= this.WindowViewContentLoaded;
            _loggingService.Debug(string.Format("RealWindowViewProvider disposed. The window id is:{0}.", _windowId));
        }
    }
}
