/*
 * Edits a FileManagerSettingInfo in a modal dialog inside a Transaction. OnInitialize opens the
 * transaction, watches the model and wires child address editors for the trigger and file-name
 * addresses. Confirm commits and closes with a true result. Any other close disposes the
 * transaction and reloads the model from its stored data. Model must be assigned before
 * activation, and ViewLoaded lets a caller act once the view exists, as FileManagerViewModel does
 * to locate a field.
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
using FenviDor.View;
using Microsoft.Win32;
using Reversible;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    public sealed class FileManagerSettingViewModel : DialogScreenBase<FileManagerSettingInfo>
    {
        /// <summary>
        /// Opened in OnInitialize; either committed in Confirm or disposed when the dialog closes
        /// without a true result.
        /// </summary>
        private Transaction _transaction;

        /// <summary>
        /// Raised with a null sender and null args after the view loads; a subscriber can then
        /// locate a field inside the dialog.
        /// </summary>
        public event EventHandler ViewLoaded;

        #region Properties

        public TriggerTypeCollection TriggerTypeCollection { get; set; }

        private SmartAddressViewModel _triggerAddressView;

        public SmartAddressViewModel TriggerAddressView
        {
            get { return _triggerAddressView; }
            set
            {
                if (Equals(value, _triggerAddressView)) return;
                _triggerAddressView = value;
                NotifyOfPropertyChange(() => TriggerAddressView);
            }
        }


        private SmartAddressViewModel _fileNameAddressView;

        public SmartAddressViewModel FileNameAddressView
        {
            get { return _fileNameAddressView; }
            set
            {
                if (Equals(value, _fileNameAddressView)) return;
                _fileNameAddressView = value;
                NotifyOfPropertyChange(() => FileNameAddressView);
            }
        }

        private readonly IDependencyResolver _resolver;

        #endregion

        public FileManagerSettingViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            DisplayName = StringParser.Parse("${res:Hmi.Main.FileManager.Custom}");

            TriggerTypeCollection = TriggerTypeCollection.Fetch();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _transaction = Transaction.Begin("Edit", false);

            Model.PropertyChanged += Model_PropertyChanged;

            TriggerAddressView = _resolver.Resolve<SmartAddressViewModel>();
            TriggerAddressView.Model = Model.TriggerAddress;
            TriggerAddressView.ActivateWith(this);

            FileNameAddressView = _resolver.Resolve<SmartAddressViewModel>();
            // The file-name editor gets a model only if a file-name address exists now; otherwise
            // Model_PropertyChanged supplies it when the flag is turned on.
            if (Model.UseVariableFileName)
            {
                FileNameAddressView.Model = Model.FileNameAddress;
            }

            // The file-name editor hides its data-type choice, since the rule creates that address
            // with a fixed string word type.
            FileNameAddressView.IsDataTypeVisibility = false;
            FileNameAddressView.ActivateWith(this);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == FileManagerSettingInfo.UseVariableFileNameProperty.Name)
            {
                // Relies on the rule having already placed a FileNameAddress when this
                // notification arrives; the address is then set to occupy 16 words before the
                // editor shows it. Turning the flag off leaves the editor's model unchanged.
                if (Model.UseVariableFileName)
                {
                    Model.FileNameAddress.OccupiedWord = 16;
                    FileNameAddressView.Model = Model.FileNameAddress;
                }
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ViewLoaded?.Invoke(null, null);
        }

        public void Confirm()
        {
            _transaction.Commit();
            TryClose(true);
        }

        protected override object CreateView()
        {
            return new FileManagerSettingView();
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            // Any result other than true, including null, disposes the transaction without commit
            // and then reloads the model from its Data.
            if (DialogResult != true)
            {
                _transaction.Dispose();
                Model.Reload();
            }

            base.OnViewClosed();
        }

        public override void TryClose(bool? dialogResult = null)
        {
            Console.WriteLine(dialogResult);
            base.TryClose(dialogResult);
        }


        /// <summary>
        /// Reads one frame and hands the rest of the context to the matching address editor; an
        /// unmatched frame does nothing. The editor's task is not awaited, so the returned task is
        /// already complete.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            var location = locatingContext.Dequeue<IdentityLocationFrame>();
            if (location == FileManagerLocationTable.TriggerAddress)
            {
                TriggerAddressView.Locate(locatingContext, token, errorCallback);
            }


            if (location == FileManagerLocationTable.FileNameAddress)
            {
                FileNameAddressView.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }
    }
}
