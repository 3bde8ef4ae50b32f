/*
 * Dialog view model for editing a WindowOperSwitchActionInfo inside a transaction opened at
 * initialize: closing with DialogResult true commits it, any other close disposes it and reloads
 * the model from its stored data. The option lists for action, window function and window number
 * are fetched on construction, Model.Window is set to the project's home window whenever the
 * function is BackHome, and Model.Content is recomputed on every deactivation.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Workbench;
using Reversible;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction
{
    public sealed class WindowOperSwitchActionViewModel :
        ConductorDialog<object, WindowOperSwitchActionInfo>, ILocator
    {
        /// <summary>
        /// Opened in OnInitialize and ended only when the dialog closes, by Commit or Dispose.
        /// </summary>
        private Transaction _transaction;
        public SwitchActionTypeCollection SwitchActionTypeCollection { get; set; }
        public SwitchWindowFuncTypeCollection SwitchWindowFuncTypeCollection { get; set; }
        public WindowsNumberCollection WindowsNumberCollection { get; set; }
        #region Cosntructor

        public WindowOperSwitchActionViewModel([NotNull] IMessageLoop messageLoop, [NotNull] IDebugOptions debugOptions) : base(
            messageLoop, debugOptions)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWindowFunctionView.Title}");
            SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
            SwitchWindowFuncTypeCollection = SwitchWindowFuncTypeCollection.Fetch();
            WindowsNumberCollection = WindowsNumberCollection.Fetch();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only a change of FuncType to BackHome sets Model.Window, to the project's home window
        /// id; other changes, or no open project, leave it alone.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null)
            {
                return;
            }

            if (e.PropertyName == WindowOperSwitchActionInfo.FuncTypeProperty.Name &&
                Model.FuncType == SwitchWindowFuncType.BackHome)
            {
                Model.Window = services.GlobalConfigurationService.HomeWindowId;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _transaction = Transaction.Begin("WindowSwitch", false);
        }

        /// <summary>
        /// Repeats the BackHome check when the view loads, so a model that already had BackHome
        /// shows the project's current home window.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null)
            {
                return;
            }

            if (Model.FuncType == SwitchWindowFuncType.BackHome)
            {
                Model.Window = services.GlobalConfigurationService.HomeWindowId;
            }
        }
        /// <summary>
        /// Deactivating without closing keeps the transaction open; on close, Reload after Dispose
        /// rebuilds the model from its Data so cancelled edits are not left in the model.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            if (close)
            {
                if (DialogResult == true)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }

            // Runs on every deactivation, closing or not, so the switch's displayed content
            // matches the model.
            Model.Content = Model.GetContent();
        }

        #endregion
        public string HelpContextKey => "WindowOperationSwitch";
        /// <summary>
        /// Only the WindowId frame is recognized; a context with no frame, or with any other frame,
        /// throws.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
                throw new NotExpectedLocationFrameException("window oper switch action should have frames.");
            var frame = locatingContext.Peek<IdentityLocationFrame>();
            if (frame == SwitchSettingsLocationTable.WindowId)
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            else
                throw new NotRecognizedLocationFrameException(frame);
        }

        /// <summary>
        /// Asks the window service for a new basic window; when a non-empty id comes back, the
        /// window list is refetched so it includes that window, the id becomes Model.Window and the
        /// model is reloaded. With no open project the id is null and nothing changes.
        /// </summary>
        public void CreateBasicWindow()
        {
            var id = Model.Window;
            var guid = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();
            if (guid != null && guid != Guid.Empty)
            {
                WindowsNumberCollection = WindowsNumberCollection.Fetch();
                NotifyOfPropertyChange(() => WindowsNumberCollection);
                Model.Window = guid.Value;
                Model?.Reload();
            }
        }
    }
}
