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

namespace FenviDor.Hmi.Components.Common.GuiImport
{
    /// <summary>
    /// The editor of a part's import settings: the options of the model and an address view for each address it shows.
    /// </summary>
    public class GuiImportViewModel : ConductorWithModel<object, GuiImportInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private GuiElementType _elementType;
        private SmartAddressViewModel _triggerAddressView;
        private SmartAddressViewModel _pathAddressView;
        private SmartAddressViewModel _progressAddressView;

        public GuiImportViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>The kind of part the settings belong to.</summary>
        public GuiElementType ElementType
        {
            get { return _elementType; }
            set
            {
                if (value == _elementType) return;
                _elementType = value;
                NotifyOfPropertyChange(() => ElementType);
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

        public SmartAddressViewModel PathAddressView
        {
            get { return _pathAddressView; }
            private set
            {
                if (value == _pathAddressView) return;
                _pathAddressView = value;
                NotifyOfPropertyChange(() => PathAddressView);
            }
        }

        public SmartAddressViewModel ProgressAddressView
        {
            get { return _progressAddressView; }
            private set
            {
                if (value == _progressAddressView) return;
                _progressAddressView = value;
                NotifyOfPropertyChange(() => ProgressAddressView);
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
            TriggerAddressView = AddressView(TriggerAddressView, Model?.TriggerAddress);
            PathAddressView = AddressView(PathAddressView, Model?.PathAddress);
            ProgressAddressView = AddressView(ProgressAddressView, Model?.ProgressAddress);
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
