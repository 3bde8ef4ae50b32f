/*
 * Screen for a part's file manager switch that reports IsValid and opens the settings dialog.
 * IsValid is recomputed whenever the model is replaced, UseFileManager changes or a child changes.
 * Setting opens the dialog on the current settings child. Locate does the same, but first hooks
 * the dialog's ViewLoaded so locating runs inside the dialog once it is shown.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.UI;
using FenviDor.View;
using Microsoft.Win32;
using Reversible;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    public class FileManagerViewModel : ScreenWithModel<FileManagerInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private readonly IWindowManager _windowManager;
        private readonly IViewSettingsProvider _viewSettingsProvider;

        #region Properties

        private bool _isValid;

        public bool IsValid
        {
            get { return _isValid; }
            private set
            {
                if (value == _isValid) return;
                _isValid = value;
                NotifyOfPropertyChange(() => IsValid);
            }
        }

        #endregion

        public FileManagerViewModel([NotNull] IDependencyResolver resolver, [NotNull] IWindowManager windowManager,
            [NotNull] IViewSettingsProvider viewSettingsProvider)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _windowManager = windowManager ?? throw new ArgumentNullException(nameof(windowManager));
            _viewSettingsProvider = viewSettingsProvider ?? throw new ArgumentNullException(nameof(viewSettingsProvider));
        }

        /// <summary>
        /// ShowDialog blocks until the modal dialog closes; the dialog itself commits or reverts
        /// the edits.
        /// </summary>
        public void Setting()
        {
            var fileManagerSetting = _resolver.Resolve<FileManagerSettingViewModel>();
            fileManagerSetting.Model = Model.FileManagerSetting;


            _windowManager.ShowDialog(fileManagerSetting, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        protected override void OnModelChanged(FileManagerInfo oldModel, FileManagerInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            RefreshIsValid();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == FileManagerInfo.UseFileManagerProperty.Name)
            {
                RefreshIsValid();
            }
        }

        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            RefreshIsValid();
        }

        /// <summary>
        /// Outcomes: no model gives false; file manager off gives true whatever the settings hold;
        /// on with a settings child gives the model's own IsValid; on without a child gives false.
        /// </summary>
        private void RefreshIsValid()
        {
            if (Model != null)
            {
                if (Model.UseFileManager == false)
                {
                    IsValid = true;
                    return;
                }

                if (Model.FileManagerSetting != null)
                {
                    IsValid = Model.IsValid;
                    return;
                }

                IsValid = false;
                return;
            }

            IsValid = false;
        }


        /// <summary>
        /// Setup runs on the message loop, but the dialog is shown by a separate fire-and-forget
        /// call, so the returned task finishes before the modal dialog closes.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return MessageLoop.InvokeAsync(() =>
            {
                var setting = _resolver.Resolve<FileManagerSettingViewModel>();
                // Subscribed before the model is set and before the dialog is shown, so the view
                // cannot load before the handler is in place.
                setting.ViewLoaded += (sender, args) => { setting.Locate(locatingContext, token, errorCallback); };
                setting.Model = Model.FileManagerSetting;

                MessageLoop.InvokeAsyncAndForget(() =>
                {
                    _windowManager.ShowDialog(setting, null, WindowManagerSettings.DefaultShowDialogSettings);
                    // Runs only after the modal dialog closes, so validity reflects the confirmed
                    // or reverted edits.
                    RefreshIsValid();
                });
            });
        }
    }
}
