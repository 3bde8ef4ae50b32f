/*
 * Screen that summarizes a DbOperationInfo and opens the settings dialog for it. It keeps IsValid
 * current by recomputing it in four cases: when the model is replaced, when the flag changes, on
 * any child change, and after the dialog returns. The dialog receives this same model instance, so
 * edits made in the dialog act directly on it. Locate either stops at this screen or opens the
 * dialog and hands the request on once the dialog's view has loaded.
 */
using System;
using Caliburn.Micro;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.UI;
using FenviDor.View;
using Torvoto.Infrastructure;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.DbOperation
{
    public class DbOperationViewModel : ScreenWithModel<DbOperationInfo>, ILocator
    {
        #region Constructors

        public DbOperationViewModel([NotNull]IDependencyResolver resolver,
            [NotNull]IWindowManager windowManager,
            [NotNull]IViewSettingsProvider viewSettingsProvider)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _windowManager = windowManager ?? throw new ArgumentNullException(nameof(windowManager));
            _viewSettingsProvider = viewSettingsProvider ?? throw new ArgumentNullException(nameof(viewSettingsProvider));

        }

        #endregion
        #region Fields

        private readonly IDependencyResolver _resolver;
        private readonly IWindowManager _windowManager;
        private readonly IViewSettingsProvider _viewSettingsProvider;

        /// <summary>
        /// Starts false and changes only through RefreshIsValid.
        /// </summary>
        private bool _isValid;
        /// <summary>
        /// Holds the most recently opened dialog. A new one is resolved each time the dialog is
        /// opened.
        /// </summary>
        private DbOperationSettingViewModel _dbOperationSettingView;
        #endregion
        #region Public Properties
        public bool IsValid
        {
            get { return _isValid; }
            private set
            {
                if (value == _isValid)
                {
                    return;
                }
                _isValid = value;
                NotifyOfPropertyChange(() => IsValid);
            }
        }

        public DbOperationSettingViewModel DbOperationSettingView
        {
            get
            {
                return _dbOperationSettingView;
            }
            set
            {
                if (value == _dbOperationSettingView)
                {
                    return;
                }
                _dbOperationSettingView = value;
                NotifyOfPropertyChange(() => DbOperationSettingView);
            }
        }
        #endregion

        #region Functions

        protected override void OnModelChanged(DbOperationInfo oldModel, DbOperationInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            RefreshIsValid();
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            // The comparison uses the registered property's name, so only changes to the flag
            // trigger a refresh here.
            if (e.PropertyName == DbOperationInfo.UseDbOpeartionProperty.Name)
            {
                RefreshIsValid();
            }
        }

        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            RefreshIsValid();
        }

        public void Setting()
        {
            DbOperationSettingView = _resolver.Resolve<DbOperationSettingViewModel>();
            DbOperationSettingView.Model = Model;
            // The call is modal, so RefreshIsValid runs after the dialog has either committed or
            // reloaded the model.
            _windowManager.ShowDialog(DbOperationSettingView, settings: _viewSettingsProvider.GetWindowSettings(nameof(DbOperationSettingView)));
            RefreshIsValid();
        }

        /// <summary>
        /// The rules are: a null model is invalid; a disabled flag is always valid; an enabled flag
        /// needs an import child with UseImport or an export child with UseExport, and otherwise
        /// the model's own IsValid decides. For example, with the flag on, UseImport false and
        /// GuiExport null, the result is false.
        /// </summary>
        private void RefreshIsValid()
        {
            if (Model != null)
            {
                if (!Model.UseDbOpeartion)
                {
                    IsValid = true;
                }
                else
                {
                    if ((Model.GuiImport != null && Model.GuiImport.UseImport) ||
                        (Model.GuiExport != null && Model.GuiExport.UseExport))
                    {
                        IsValid = Model.IsValid;
                    }
                    else
                    {
                        IsValid = false;
                    }
                }
            }
            else
            {
                IsValid = false;
            }
        }
        #endregion

        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // Peek leaves the frame in the context. A frame naming this screen ends locating here.
            // Any other frame is later dequeued by the dialog's own Locate.
            var dequeue = locatingContext.Peek<IdentityLocationFrame>();
            if (dequeue == DbOperationLocationTable.DbOperation)
                return TaskExtensions.FromResult();
            return MessageLoop.InvokeAsync(() =>
            {
                DbOperationSettingView = _resolver.Resolve<DbOperationSettingViewModel>();
                // The handler starts the dialog's locating once the view exists. The task from
                // that locating is not returned to the caller.
                DbOperationSettingView.ViewLoaded += (sender, args) => DbOperationSettingView.Locate(locatingContext, token, errorCallback);
                DbOperationSettingView.Model = Model;
                // ShowDialog is queued as a separate message-loop call that the returned task does
                // not await.
                MessageLoop.InvokeAsyncAndForget(() =>
                {
                    _windowManager.ShowDialog(DbOperationSettingView, settings: _viewSettingsProvider.GetWindowSettings(nameof(DbOperationSettingView)));
                    RefreshIsValid();
                });
            });
        }
    }
}
