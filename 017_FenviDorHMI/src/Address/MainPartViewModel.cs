using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address.Editor;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// The main edit part of AddressViewModel: shows the raw address of the model in an
    /// AddressRawViewModel, which gets the WordAsBit visibility and the located problems.
    /// </summary>
    public class MainPartViewModel : ConductorWithModel<object, NewAddressInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private AddressRawViewModel _rawView;
        private bool _isWordAsBitVisibility = true;

        public MainPartViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public AddressRawViewModel RawView
        {
            get { return _rawView; }
            private set
            {
                if (value == _rawView)
                    return;
                _rawView = value;
                NotifyOfPropertyChange(() => RawView);
            }
        }

        public bool IsWordAsBitVisibility
        {
            get { return _isWordAsBitVisibility; }
            set
            {
                if (value == _isWordAsBitVisibility)
                    return;
                _isWordAsBitVisibility = value;
                NotifyOfPropertyChange(() => IsWordAsBitVisibility);
                if (RawView != null)
                    RawView.IsWordAsBitVisibility = value;
            }
        }

        protected override void OnModelChanged(NewAddressInfo oldModel, NewAddressInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            if (RawView == null)
            {
                RawView = _resolver.Resolve<AddressRawViewModel>();
                RawView.IsWordAsBitVisibility = IsWordAsBitVisibility;
                ActivateItem(RawView);
            }
            RawView.Model = newModel?.Raw;
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return RawView.Locate(locatingContext, token, errorCallback);
        }
    }
}
