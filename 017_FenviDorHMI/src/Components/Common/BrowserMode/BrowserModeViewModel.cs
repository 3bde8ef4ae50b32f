using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.BrowserMode
{
    /// <summary>
    /// The editor of a table part's browse settings; each part turns off the options it has no use for.
    /// </summary>
    public class BrowserModeViewModel : ConductorWithModel<object, BrowseModeInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private SmartAddressViewModel _pageAddressView;
        private SmartAddressViewModel _hiddenAddressView;
        private bool _canBrowserAddress = true;
        private bool _canColumnHiddenAddress = true;
        private bool _canIgnoreScrollBarHeight = true;
        private bool _displayShowCheckBox = true;

        public BrowserModeViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>Whether the page register can be used.</summary>
        public bool CanBrowserAddress
        {
            get { return _canBrowserAddress; }
            set { if (value == _canBrowserAddress) return; _canBrowserAddress = value; NotifyOfPropertyChange(() => CanBrowserAddress); }
        }

        /// <summary>Whether the hidden-column register can be used.</summary>
        public bool CanColumnHiddenAddress
        {
            get { return _canColumnHiddenAddress; }
            set { if (value == _canColumnHiddenAddress) return; _canColumnHiddenAddress = value; NotifyOfPropertyChange(() => CanColumnHiddenAddress); }
        }

        public bool CanIgnoreScrollBarHeight
        {
            get { return _canIgnoreScrollBarHeight; }
            set { if (value == _canIgnoreScrollBarHeight) return; _canIgnoreScrollBarHeight = value; NotifyOfPropertyChange(() => CanIgnoreScrollBarHeight); }
        }

        public bool DisplayShowCheckBox
        {
            get { return _displayShowCheckBox; }
            set { if (value == _displayShowCheckBox) return; _displayShowCheckBox = value; NotifyOfPropertyChange(() => DisplayShowCheckBox); }
        }

        public SmartAddressViewModel PageAddressView
        {
            get { return _pageAddressView; }
            private set { if (value == _pageAddressView) return; _pageAddressView = value; NotifyOfPropertyChange(() => PageAddressView); }
        }

        public SmartAddressViewModel HiddenAddressView
        {
            get { return _hiddenAddressView; }
            private set { if (value == _hiddenAddressView) return; _hiddenAddressView = value; NotifyOfPropertyChange(() => HiddenAddressView); }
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

        private void RefreshAddressViews()
        {
            PageAddressView = AddressView(PageAddressView, Model?.PageAddress);
            HiddenAddressView = AddressView(HiddenAddressView, Model?.HiddenAddress);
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
