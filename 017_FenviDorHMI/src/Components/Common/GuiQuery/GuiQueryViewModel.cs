using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.GuiQuery
{
    /// <summary>
    /// The editor of a part's query settings: the options of the model and an address view for each address it shows.
    /// </summary>
    public class GuiQueryViewModel : ConductorWithModel<object, GuiQueryInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private GuiQueryElementType _elementType;
        private SmartAddressViewModel _controlAddressView;
        private SmartAddressViewModel _triggerAddressView;
        private SmartAddressViewModel _searchAddressView;
        private SmartAddressViewModel _keywordSearchAddressView;
        private SmartAddressViewModel _searchExtensionAddressView;
        private SmartAddressViewModel _parameterAddressView;

        public GuiQueryViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>The kind of part the settings belong to.</summary>
        public GuiQueryElementType ElementType
        {
            get { return _elementType; }
            set
            {
                if (value == _elementType) return;
                _elementType = value;
                NotifyOfPropertyChange(() => ElementType);
            }
        }

        public SmartAddressViewModel ControlAddressView
        {
            get { return _controlAddressView; }
            private set
            {
                if (value == _controlAddressView) return;
                _controlAddressView = value;
                NotifyOfPropertyChange(() => ControlAddressView);
            }
        }

        public SmartAddressViewModel TriggerAddressView
        {
            get { return _triggerAddressView; }
            private set
            {
                if (value == _triggerAddressView) return;
                _triggerAddressView = value;
                NotifyOfPropertyChange(() => TriggerAddressView);
            }
        }

        public SmartAddressViewModel SearchAddressView
        {
            get { return _searchAddressView; }
            private set
            {
                if (value == _searchAddressView) return;
                _searchAddressView = value;
                NotifyOfPropertyChange(() => SearchAddressView);
            }
        }

        public SmartAddressViewModel KeywordSearchAddressView
        {
            get { return _keywordSearchAddressView; }
            private set
            {
                if (value == _keywordSearchAddressView) return;
                _keywordSearchAddressView = value;
                NotifyOfPropertyChange(() => KeywordSearchAddressView);
            }
        }

        public SmartAddressViewModel SearchExtensionAddressView
        {
            get { return _searchExtensionAddressView; }
            private set
            {
                if (value == _searchExtensionAddressView) return;
                _searchExtensionAddressView = value;
                NotifyOfPropertyChange(() => SearchExtensionAddressView);
            }
        }

        public SmartAddressViewModel ParameterAddressView
        {
            get { return _parameterAddressView; }
            private set
            {
                if (value == _parameterAddressView) return;
                _parameterAddressView = value;
                NotifyOfPropertyChange(() => ParameterAddressView);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            RefreshAddressViews();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            RefreshAddressViews();
        }

        /// <summary>
        /// Each address the model shows gets its view; an address the model hides has none.
        /// </summary>
        private void RefreshAddressViews()
        {
            ControlAddressView = AddressView(ControlAddressView, Model?.ControlAddress);
            TriggerAddressView = AddressView(TriggerAddressView, Model?.TriggerAddress);
            SearchAddressView = AddressView(SearchAddressView, Model?.SearchAddress);
            KeywordSearchAddressView = AddressView(KeywordSearchAddressView, Model?.KeywordSearchAddress);
            SearchExtensionAddressView = AddressView(SearchExtensionAddressView, Model?.SearchExtensionAddress);
            ParameterAddressView = AddressView(ParameterAddressView, Model?.ParameterAddress);
        }

        private SmartAddressViewModel AddressView(SmartAddressViewModel view, NewAddressInfo address)
        {
            if (address == null)
            {
                if (view != null)
                    DeactivateItem(view, true);
                return null;
            }
            if (view != null && view.Model == address)
                return view;
            view = view ?? _resolver.Resolve<SmartAddressViewModel>();
            view.Model = address;
            ActivateItem(view);
            return view;
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
    }
}
