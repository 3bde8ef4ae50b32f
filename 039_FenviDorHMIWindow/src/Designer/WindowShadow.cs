/*
 * Supplies a live visual (Shadow) of one project window, identified by WindowId. When attached, it
 * takes the view from the window's editor if one is open in the workbench. Otherwise it loads the
 * window's settings file and builds a generated view. While it stays attached, workbench open and
 * close events swap between these two sources. Every swap goes through the WindowViewProvider
 * setter, which owns the current provider and raises a change of Shadow. Detaching drops the
 * provider and stops listening to the workbench.
 */
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Components.Graphicses;
using static FenviDor.Hmi.IdentifierConstraint;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Window;
using FenviDor.Project;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesigner.Operations;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace FenviDor.HMI.Window.Designer
{
    class WindowShadow : RemovableService, IWindowShadow, INotifyPropertyChanged
    {
        #region Fields

        private readonly FsProject _project;
        private readonly ILoggingService _loggingService;
        private IWindowViewProvider _windowViewProvider;

        #endregion

        #region Properties

        public Guid WindowId { get; }

        public Visual Shadow
        {
            get
            {
                // Null while detached, because no provider is set before AttachCore or after
                // DetachCore.
                return WindowViewProvider?.View;
            }
        }

        /// <summary>
        /// Gets or sets the window view provider.
        /// </summary>
        /// <value>
        /// The window view provider.
        /// </value>
        [CanBeNull]
        private IWindowViewProvider WindowViewProvider
        {
            get { return _windowViewProvider; }
            set
            {
                if(_windowViewProvider == value)
                    return;

                // The outgoing provider is unsubscribed and disposed here, so this class owns
                // every provider assigned to it and a provider must not be reused after it is
                // replaced.
                if (_windowViewProvider != null)
                {
                    _windowViewProvider.PropertyChanged -= WindowViewProviderPropertyChanged;
                    _windowViewProvider.Dispose();
                }

                _windowViewProvider = value;

                if (_windowViewProvider != null)
                {
                    _windowViewProvider.PropertyChanged += WindowViewProviderPropertyChanged;
                }

                OnPropertyChanged(nameof(Shadow));
            }
        }

        void WindowViewProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name means that all properties changed, so it is forwarded as
            // well. Other provider properties are ignored.
            if(e.PropertyName == nameof(IWindowViewProvider.View) || e.PropertyName == string.Empty)
                OnPropertyChanged(nameof(Shadow));
        }



        #endregion

        #region Constructors
        public WindowShadow([NotNull] FsProject project, Guid windowId, [NotNull] ILoggingService loggingService)
        {
            if (project == null)
                throw new ArgumentNullException("project");

            if (loggingService == null)
                throw new ArgumentNullException("loggingService");

            // windowId goes through Windows.CheckIdArgument before any field is stored.
            Windows.CheckIdArgument(windowId, "windowId");

            _project = project;
            WindowId = windowId;
            _loggingService = loggingService;
        }

        #endregion

        #region Methods

        protected override void AttachCore()
        {
            base.AttachCore();
            // Filter picks the first HMIWindowViewContent whose model UniqueId equals WindowId.
            var existedContent = WorkbenchSingleton.Workbench.ViewContentCollection.FirstOrDefault(Filter) as HMIWindowViewContent;

            if(existedContent != null)//加载已经打开的
            {
                WindowViewProvider = new RealWindowViewProvider(existedContent, _loggingService);
                _loggingService.Debug("Loaded shadow from opened window.");
            }
            else//加载没有打开的
            {
                // For a window not open in an editor, its info is read from the config file named
                // in its settings, through HMIWindowInfo.Load.
                var window = _project.ProjectContext.Services.WindowService.WindowManager.GetWindow(WindowId);
                WindowViewProvider = new GeneratedWindowViewProvider(HMIWindowInfo.Load(window.Settings.ConfigFileName), _project, _loggingService);
                _loggingService.Debug("Loaded shadow from file.");
            }

            // Subscribed only after the first provider is set, so from then on workbench events
            // replace it whenever this window's editor opens or closes.
            WorkbenchSingleton.Workbench.ViewOpened += WorkbenchOnViewOpened;
            WorkbenchSingleton.Workbench.ViewClosed += WorkbenchOnViewClosed;
        }

        private void WorkbenchOnViewOpened(object sender, ICSharpCode.SharpDevelop.Gui.ViewContentEventArgs e)
        {
            var viewContent = e.Content as HMIWindowViewContent;
            if (viewContent == null)
                return;
            if (viewContent.Model.UniqueId != WindowId)
                return;

            // Replaces the file-based provider with the live editor; the setter disposes the
            // file-based one.
            WindowViewProvider = new RealWindowViewProvider(viewContent, _loggingService);
        }

        private void WorkbenchOnViewClosed(object sender, ViewContentEventArgs e)
        {
            var viewContent = e.Content as HMIWindowViewContent;
            if (viewContent == null)
                return;
            if (viewContent.Model.UniqueId != WindowId)
                return;

           
            //从已经打开的窗体，切换到文件窗体
            WindowViewProvider = new GeneratedWindowViewProvider(HMIWindowInfo.Load(viewContent.Model.ConfigFileName), _project, _loggingService);
        }

        protected override void DetachCore()
        {
            base.DetachCore();

            // Setting null disposes and unsubscribes the current provider and raises a Shadow
            // change, so listeners see the shadow become null.
            WindowViewProvider = null;

            WorkbenchSingleton.Workbench.ViewOpened -= WorkbenchOnViewOpened;
            WorkbenchSingleton.Workbench.ViewClosed -= WorkbenchOnViewClosed;
        }

        private bool Filter(IViewContent viewContent)
        {
            var windowViewContent = viewContent as HMIWindowViewContent;
            if (windowViewContent == null)
                return false;
            return windowViewContent.Model.UniqueId == WindowId;
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler that another thread removes between the check and the
            // call from causing a null reference.
            var handler = PropertyChanged;
            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
