/*
 * View model for the data-transfer switch dialog. When first initialized it creates three child
 * editors, one for the transfer word and one each for the source and target address, binds each to
 * the matching part of the model, and opens a transaction. Closing with a true DialogResult
 * commits that transaction. Any other close disposes it and reloads the model. Changing the
 * transfer data type rebuilds both address editors. Locating is handed to the view, which reads
 * the three child editors from here.
 */
namespace FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction
{
    using System;
    using System.Windows;
    using Address;
    using Common.Variable;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using FenviDor.View;
    using Reversible;
    using FenviDor.Components.Parts.SwitchPart;
    using Hmi.Components.Parts.SwitchPart;
    using Hmi.Locating;
    using Services;
    using FenviDor.Asynchronous;
    using Locating;
    using Csla;
    using Hmi.Components.Parts.Switch.DataTransferSwitchAction;

    public sealed class DataTransferSwitchActionViewModel : ConductorDialog<object, DataTransferSwitchActionInfo>.Collection.AllActive, ILocator
    {
        #region fields
        /// <summary>
        /// Source of all child editor instances, both at initialization and when the transfer data
        /// type changes.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Opened in OnInitialize and ended in OnDeactivate. It stays null if initialization
        /// returns early.
        /// </summary>
        private Transaction _transaction;
        private VariableViewModel _tranferWordView;
        private AddressViewModel _sourceAddressView;
        private AddressViewModel _targetAddressView;
        #endregion

        #region properties
        /// <summary>
        /// Lookup of action types with their display names, fetched once in the constructor.
        /// </summary>
        public SwitchActionTypeCollection SwitchActionTypeCollection { get; }

        /// <summary>
        /// Choices offered for the transfer data type. Each new value written to that model
        /// property causes the address editors to be rebuilt.
        /// </summary>
        public TransferDataTypeCollection TransferDataTypeCollection { get; set; }

        public VariableViewModel TranferWordView
        {
            get { return _tranferWordView; }
            set
            {
                // The setters skip assignment and change notification when the same instance is
                // set again.
                if (Equals(value, _tranferWordView))
                    return;

                _tranferWordView = value;
                NotifyOfPropertyChange(() => TranferWordView);
            }
        }

        public AddressViewModel SourceAddressView
        {
            get { return _sourceAddressView; }
            set
            {
                if (Equals(value, _sourceAddressView))
                    return;

                _sourceAddressView = value;
                NotifyOfPropertyChange(() => SourceAddressView);
            }
        }

        public AddressViewModel TargetAddressView
        {
            get { return _targetAddressView; }
            set
            {
                if (Equals(value, _targetAddressView))
                    return;

                _targetAddressView = value;
                NotifyOfPropertyChange(() => TargetAddressView);
            }
        }

        #endregion

        #region ctor
        public DataTransferSwitchActionViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
            // The dialog title comes from localized resources.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchDataTransferFunctionView.DisplayName}");
            SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
            TransferDataTypeCollection = Hmi.Components.Parts.Switch.DataTransferSwitchAction.TransferDataTypeCollection.Fetch();
        }




        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // If there is no current project or it has no services, no child editors are created
            // and no transaction is started, so the three editor properties stay null.
            if (Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services == null)
                return;

            TranferWordView = _resolver.Resolve<VariableViewModel>();
            // Each editor is bound to a sub-object of the model and activated as an item of this
            // all-active conductor.
            TranferWordView.Model = Model.TransferCapacity;
            ActivateItem(TranferWordView);

            SourceAddressView = _resolver.Resolve<AddressViewModel>();
            SourceAddressView.Model = Model.SourceAddress;
            ActivateItem(SourceAddressView);

            TargetAddressView = _resolver.Resolve<AddressViewModel>();
            TargetAddressView.Model = Model.TargetAddress;
            ActivateItem(TargetAddressView);

            // The transaction starts only after the three editors are set up.
            _transaction = Transaction.Begin("DataTransfer", false);
        }


        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Only a real close settles the transaction. A deactivation without close leaves it
            // open.
            if (close)
            {
                // A DialogResult of false or null takes the dispose-and-reload branch. Only true
                // commits.
                if (DialogResult == true)
                {
                    _transaction?.Commit();
                }
                else
                {
                    ((IDisposable)_transaction)?.Dispose();
                    Model?.Reload();
                }
            }
            // Runs on every deactivation, closing or not, so the model's Content always matches
            // its current state.
            Model.Content = Model.GetContent();
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            // When the transfer data type changes, new address editors are resolved, bound to the
            // model's current SourceAddress and TargetAddress, and activated. The transfer word
            // editor is kept.
            if (e.PropertyName == DataTransferSwitchActionInfo.TransferDataTypeProperty.Name)
            {

                SourceAddressView = _resolver.Resolve<AddressViewModel>();
                SourceAddressView.Model = Model.SourceAddress;
                ActivateItem(SourceAddressView);

                TargetAddressView = _resolver.Resolve<AddressViewModel>();
                TargetAddressView.Model = Model.TargetAddress;
                ActivateItem(TargetAddressView);
            }
        }

        #region ILocator
        /// <summary>
        /// Fixed help key for this dialog.
        /// </summary>
        public string HelpContextKey => "DataTransferSwitch";

        /// <summary>
        /// Locating of individual fields is done by DataTransferSwitchActionView.Locate, which
        /// reads TranferWordView, SourceAddressView and TargetAddressView from this view model.
        /// </summary>
        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
        #endregion
    }
}
