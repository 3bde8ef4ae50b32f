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

namespace FenviDor.Hmi.Components.Common.GuiExport
{
    /// <summary>
    /// The editor of a part's CSV export settings: the options of the model and an address view for each address it shows.
    /// </summary>
    public class GuiExportViewModel : ConductorWithModel<object, GuiExportInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private GuiElementType _elementType;
        private bool _canExportByDay = true;
        private SmartAddressViewModel _triggerAddressView;
        private SmartAddressViewModel _positionAddressView;
        private SmartAddressViewModel _subDirAddressView;
        private SmartAddressViewModel _progressAddressView;
        private SmartAddressViewModel _customFileNameAddressView;

        public GuiExportViewModel([NotNull] IDependencyResolver resolver)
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

        /// <summary>Whether the page offers exporting by day; the recipe query page turns it off.</summary>
        public bool CanExportByDay
        {
            get { return _canExportByDay; }
            set
            {
                if (value == _canExportByDay) return;
                _canExportByDay = value;
                NotifyOfPropertyChange(() => CanExportByDay);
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

        public SmartAddressViewModel PositionAddressView
        {
            get { return _positionAddressView; }
            private set
            {
                if (value == _positionAddressView) return;
                _positionAddressView = value;
                NotifyOfPropertyChange(() => PositionAddressView);
            }
        }

        public SmartAddressViewModel SubDirAddressView
        {
            get { return _subDirAddressView; }
            private set
            {
                if (value == _subDirAddressView) return;
                _subDirAddressView = value;
                NotifyOfPropertyChange(() => SubDirAddressView);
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

        public SmartAddressViewModel CustomFileNameAddressView
        {
            get { return _customFileNameAddressView; }
            private set
            {
                if (value == _customFileNameAddressView) return;
                _customFileNameAddressView = value;
                NotifyOfPropertyChange(() => CustomFileNameAddressView);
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
            PositionAddressView = AddressView(PositionAddressView, Model?.PositionAddress);
            SubDirAddressView = AddressView(SubDirAddressView, Model?.SubDirAddress);
            ProgressAddressView = AddressView(ProgressAddressView, Model?.ProgressAddress);
            CustomFileNameAddressView = AddressView(CustomFileNameAddressView, Model?.CustomFileNameAddress);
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
