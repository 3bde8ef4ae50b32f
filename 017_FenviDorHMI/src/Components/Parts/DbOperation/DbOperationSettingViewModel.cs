/*
 * Dialog screen that edits the import and export children of a DbOperationInfo. On initialize it
 * resolves one child view model for each child, binds it to the model's GuiImport or GuiExport,
 * and activates it with this screen. Only after that does it begin a transaction named "Edit".
 * Confirm commits that transaction and closes with a true result. Any other close disposes the
 * transaction without committing and reloads the model from its data. The Model must therefore be
 * set before the screen initializes. Locate passes a locating request to the child chosen by the
 * next frame.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.GuiExport;
using FenviDor.Hmi.Components.Common.GuiImport;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using Reversible;
using System.Runtime.CompilerServices;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using Torvoto.Infrastructure;
using Torvoto.Annotations;
using Csla.Core;

namespace FenviDor.Hmi.Components.Parts.DbOperation
{
    public sealed class DbOperationSettingViewModel : DialogScreenBase<DbOperationInfo>
    {
        #region Fields

        /// <summary>
        /// Begun at the end of OnInitialize. It ends either through Commit in Confirm or through
        /// Dispose in OnViewClosed.
        /// </summary>
        private Transaction _transaction;
        private GuiImportViewModel _guiImportView;
        private GuiExportViewModel _guiExportView;
        #endregion

        #region Constructors

        public DbOperationSettingViewModel([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

            // The title comes from a resource key resolved by StringParser.
            DisplayName = StringParser.Parse("${res:Hmi.Main.DbOperation.ExportImportSetting}");
                
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Raised with a null sender and null args once the view has loaded. DbOperationViewModel
        /// subscribes to it so that locating starts only when the child views exist.
        /// </summary>
        public event EventHandler ViewLoaded;

        #endregion
        #region Fields
        private readonly IDependencyResolver _resolver;

        #endregion

        #region Public Properties
        public GuiImportViewModel GuiImportView
        {
            get { return _guiImportView; }
            set
            {
                if (_guiImportView == value)
                {
                    return;
                }
                _guiImportView = value;
                NotifyOfPropertyChange(() => GuiImportView);
            }
        }

        public GuiExportViewModel GuiExportView
        {
            get
            {
                return _guiExportView;
            }
            set
            {
                if (_guiExportView == value)
                {
                    return;
                }
                _guiExportView = value;
                NotifyOfPropertyChange(() => GuiExportView);
            }
        }

        #endregion

        #region Functions


        protected override void OnInitialize()
        {
            base.OnInitialize();
            GuiImportView = _resolver.Resolve<GuiImportViewModel>();
            // Tags the child with the DbOperation element type before giving it its model.
            // GuiImport may be null here, because the property allows null.
            GuiImportView.ElementType = Common.GuiElementType.DbOperation;
            GuiImportView.Model = Model.GuiImport;
            GuiImportView.ActivateWith(this);

            GuiExportView = _resolver.Resolve<GuiExportViewModel>();
            GuiExportView.ElementType= Common.GuiElementType.DbOperation;
            GuiExportView.Model = Model.GuiExport;
            GuiExportView.ActivateWith(this);
            // The transaction starts after the children are bound, so it covers only edits made
            // while the dialog is open.
            _transaction = Transaction.Begin("Edit");
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ViewLoaded?.Invoke(null, null);
        }

        /// <summary>
        /// Confirm is the only path shown here that commits the transaction.
        /// </summary>
        public void Confirm()
        {
            _transaction.Commit();
            TryClose(true);
        }

        protected override object CreateView()
        {
            return new DbOperationSettingView();
        }

        protected override void OnViewClosed()
        {
            // Any result other than true, such as false or null from closing the window, disposes
            // the uncommitted transaction. Model.Reload then restores every property from Data.
            if (DialogResult != true)
            {
                _transaction.Dispose();
                Model.Reload();
            }
            base.OnViewClosed();
        }

        public override void TryClose(bool? dialogResult = default(bool?))
        {
            // Writes the dialog result to the console before the base close runs.
            Console.WriteLine(dialogResult);
            base.TryClose(dialogResult);
        }

        #endregion

        public override Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue consumes the frame, so the chosen child reads the rest of the path. A frame
            // that names neither child ends locating with a completed task.
            var dequeue = locatingContext.Dequeue<IdentityLocationFrame>();
            if (dequeue == DbOperationLocationTable.GuiExport)
                return GuiExportView.Locate(locatingContext, token, errorCallback);
            else if (dequeue == DbOperationLocationTable.GuiImport)
                return GuiImportView.Locate(locatingContext, token, errorCallback);
            else
                return TaskExtensions.FromResult();
        }
    }
}
