/*
 * Dialog view model for editing a recipe transfer switch action, with child address editors for
 * the PLC address and, when enabled, a notify address. OnInitialize resolves and activates the
 * child SmartAddressViewModels and opens a transaction. On close, OnDeactivate commits that
 * transaction if the dialog was accepted; otherwise it disposes it and reloads the model. Every
 * deactivation then refreshes Model.Content. RecipeSetting creates or opens a formula, reloads
 * FormulaCollection and reselects the recipe, while FormulaSourceAddressWordCount reports the
 * selected recipe's length and is refreshed whenever RecipeId changes.
 */
using Caliburn.Micro;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Reversible;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace FenviDor.Hmi.Components.Parts.Switch.RecipeTransferSwitchAction
{
    public sealed class RecipeTransferSwitchActionViewModel : ConductorDialog<object, RecipeTransferSwitchActionInfo>.Collection.AllActive, ILocator
    {
        /// <summary>
        /// Each address editor is a fresh SmartAddressViewModel resolved from here.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Set in OnInitialize and ended in OnDeactivate on close, so closing depends on
        /// initialization having run first.
        /// </summary>
        private Transaction _transaction;
        private SmartAddressViewModel _plcAddressView;
        private SmartAddressViewModel _notifyAddressView;
        public SwitchActionTypeCollection SwitchActionTypeCollection { get;}

        /// <summary>
        /// 配方选择
        /// </summary>
        public FormulaCollection FormulaCollection { get; set; }
        public SmartAddressViewModel PlcAddressView
        {
            get { return _plcAddressView; }
            set
            {
                // Assigning the same editor again returns early and raises no change notification.
                if (Equals(value, _plcAddressView))
                {
                    return;
                }

                _plcAddressView = value;
                NotifyOfPropertyChange(() => PlcAddressView);
            }
        }

        public SmartAddressViewModel NotifyAddressView
        {
            get { return _notifyAddressView; }
            set
            {
                if (Equals(value, _notifyAddressView))
                {
                    return;
                }

                _notifyAddressView = value;
                NotifyOfPropertyChange(() => NotifyAddressView);
            }
        }
        public string FormulaSourceAddressWordCount
        {
            get
            {
                // Returns an empty string when no recipe is selected, "0" when no project is open
                // or the ID no longer resolves to a formula, and otherwise the formula length, for
                // example "12" for a 12-word recipe.
                if (Model.RecipeId != Guid.Empty)
                {
                    IFormulaInfo info = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.GetFormula(Model.RecipeId);
                    if (info != null)
                    {
                        return info.Normal.FormulaLength.ToString();
                    }
                    return "0";
                }
                return string.Empty;
            }
        }

        public RecipeTransferSwitchActionViewModel(IDependencyResolver resolver)
        {
            // A null resolver throws at construction, since every address editor depends on it.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.SwitchFormulaTransfer}");

            // Both lists are fetched once here; RecipeSetting later refetches FormulaCollection so
            // that new formulas appear.
            SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
            FormulaCollection = FormulaCollection.Fetch();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            PlcAddressView = _resolver.Resolve<SmartAddressViewModel>();
            PlcAddressView.Model = Model.Address;
            // The PLC address editor hides its data-type choice.
            PlcAddressView.IsDataTypeVisibility = false;
            ActivateItem(PlcAddressView);

            // The notify editor is created here only if the option is already on at
            // initialization; NotifyAddress creates it later otherwise.
            if (Model.IsNotifyAddress)
            {
                NotifyAddressView = _resolver.Resolve<SmartAddressViewModel>();
                NotifyAddressView.Model = Model.NotifyAddress;
                ActivateItem(NotifyAddressView);
            }

            _transaction = Transaction.Begin("RecipeSwitch", false);
        }
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            if (close)
            {
                // A DialogResult of true commits the edits; false or null discards them by
                // disposing the transaction and reloading the model.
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
            // Runs on every deactivation, not just on close, so the content text always reflects
            // the model's current state.
            Model.Content = Model.GetContent();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            // Only a RecipeId change refreshes the word count shown for the selected recipe.
            if (e.PropertyName == RecipeTransferSwitchActionInfo.RecipeIdProperty.Name)
            {
                NotifyOfPropertyChange<string>(() => FormulaSourceAddressWordCount);
            }
        }
        /// <summary>
        /// Reuses an existing notify editor if there is one, rebinds it to the model's notify
        /// address and activates it; it does nothing while IsNotifyAddress is false.
        /// </summary>
        public void NotifyAddress()
        {
            if (Model != null && Model.IsNotifyAddress)
            {
                if (NotifyAddressView == null)
                {
                    NotifyAddressView = _resolver.Resolve<SmartAddressViewModel>();
                }
                NotifyAddressView.Model = Model.NotifyAddress;
                ActivateItem(NotifyAddressView);
            }
        }
        public void RecipeSetting()
        {
            IFormulaService service = HmiServices.ProjectService.CurrentProject?.Services.FormulaService;
            if (Model == null)
            {
                return;
            }
            Guid id;
            // With an empty formula list a new formula is created, and its Id is used, or the
            // current RecipeId if nothing was created; otherwise the selected recipe is opened.
            if ((this.FormulaCollection.Count<Csla.NameValueListBase<Guid, string>.NameValuePair>() <= 0))
            {
                IFormulaInfo formulaInfo = service?.CreateFormula();
                id = formulaInfo?.Id ?? Model.RecipeId;

            }
            else
            {
                service?.OpenFormula(Model.RecipeId);
                id = Model.RecipeId;
            }
            // Clearing the ID first means the reassignment below is a change even when the same ID
            // is selected again.
            Model.RecipeId = Guid.Empty;
            //重新加载
            FormulaCollection = FormulaCollection.Fetch();
            NotifyOfPropertyChange(() => FormulaCollection);
            //选中
            Model.RecipeId = FormulaCollection.FirstOrDefault(p => p.Key == id)?.Key ?? Guid.Empty;
            NotifyOfPropertyChange(() => FormulaSourceAddressWordCount);
        }



        #region ILocator Members

        public string HelpContextKey => "RecipeTransferSwitch";

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The view model does no frame matching itself; LocatingHelper continues the request
            // once the view is attached.
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }

        #endregion

    }

}
