/*
 * Presents a bit indicator as a live list of status view models built from the model's statuses,
 * plus a child address editor. The editor's description is copied into every status as its address
 * abbreviation. OnInitialize builds both and selects the first status. After that, a replaced
 * model Address is passed on to the editor, and each DescriptionChanged from the editor runs the
 * copy again. Locate lets a locating request for the address frame rebuild the editor and hand the
 * request to it, unless the indicator shares the switch's address.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ContinuousLinq;
using Torvoto.Infrastructure;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Indicator.Bit
{
    public class IndicatorBitViewModel : ConductorWithModel<object, IndicatorBitInfo>.Collection.AllActive, ILocator
    {
        /// <summary>
        /// Supplies a new SmartAddressViewModel at initialization and again on each address locate.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        private SmartAddressViewModel _addressView;
        private ReadOnlyContinuousCollection<BitStatusViewModel> _statuses;

        private BitStatusViewModel _currentItem;

        [NotNull]
        public SmartAddressViewModel AddressView
        {
            get
            {
                return _addressView;
            }
            private set
            {
                if (value == _addressView)
                    return;
                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public ReadOnlyContinuousCollection<BitStatusViewModel> Statuses
        {
            get
            {
                return _statuses;
            }
            private set
            {
                if (value == _statuses)
                    return;
                _statuses = value;
                NotifyOfPropertyChange(() => Statuses);
            }
        }

        public BitStatusViewModel CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                if (value == _currentItem)
                    return;
                _currentItem = value;
                NotifyOfPropertyChange(() => CurrentItem);
            }
        }


        public IndicatorBitViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            AddressView = _resolver.Resolve<SmartAddressViewModel>();
            AddressView.Model = Model.Address;
            AddressView.DescriptionChanged += AddressViewOnDescriptionChanged;
            ActivateItem(AddressView);

            // ContinuousLinq keeps this projection in step with Model.Statuses, wrapping each
            // status in its own BitStatusViewModel.
            Statuses = Model.Statuses.Select(t => new BitStatusViewModel(t));

            // An empty status list leaves CurrentItem null.
            if (Statuses.Count > 0)
            {
                CurrentItem = Statuses[0];
            }
            // Must follow the Statuses assignment, since UpdateAbbreviations iterates it; with
            // three statuses and description "A", all three get "A".
            UpdateAbbreviations();
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);

            // Only a replaced Address object is forwarded; other model property changes leave the
            // editor untouched.
            if (e.PropertyName == IndicatorBitInfo.AddressProperty.Name)
            {
                AddressView.Model = Model.Address;
            }
        }

        private void AddressViewOnDescriptionChanged(object sender, EventArgs eventArgs)
        {
            UpdateAbbreviations();
        }

        /// <summary>
        /// Overwrites each current status's abbreviation with the editor's present description.
        /// </summary>
        private void UpdateAbbreviations()
        {
            foreach (var status in Statuses)
            {
                status.AddressAbbreviation = AddressView.Description;
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Takes this level's frame from the context before deciding where the request goes.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            // When the indicator reuses the switch's address, no editor is rebuilt and the request
            // ends at once.
            if (frame == IndicatorBitLocationTable.Address && !Model.IsSameAsSwitchAddress)
            {
                // A new address view replaces the current one as the active child, with
                // DescriptionChanged attached so abbreviations keep following the editor.
                if (AddressView != null)
                {
                    AddressView.DescriptionChanged -= AddressViewOnDescriptionChanged;
                    // The handler is detached before the old editor is deactivated and closed, so
                    // the discarded editor can no longer change abbreviations.
                    DeactivateItem(AddressView, true);
                }
                AddressView = _resolver.Resolve<SmartAddressViewModel>();
                AddressView.DescriptionChanged += AddressViewOnDescriptionChanged;
                AddressView.Model = Model.Address;
                ActivateItem(AddressView);
                // Returns the editor's own locate task, so callers wait until the editor has
                // finished locating.
                return AddressView.Locate(locatingContext, token, errorCallback);
            }

            // Any other frame ends locating here with the task from TaskExtensions.FromResult.
            return TaskExtensions.FromResult();
        }
    }
}
