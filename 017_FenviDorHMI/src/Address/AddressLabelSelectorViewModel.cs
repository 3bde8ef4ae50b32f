using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// Picks the address label of an address in label mode: lists the labels of the label
    /// service whose address type and MQTT kind match, writes the pick to the model's
    /// AddressLabelId and tells the address editor with an AddressLabelSelectedMessage.
    /// </summary>
    public class AddressLabelSelectorViewModel : Screen, ILocator
    {
        private readonly IEventAggregator _eventAggregator;
        private IHasAddressLabel _model;
        private AddressType _addressType;
        private IAddressLabelService _addressLabelService;
        private bool _isMqttLabel;
        private List<IAddressLabel> _addressLabels;

        public AddressLabelSelectorViewModel([NotNull] IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        public IHasAddressLabel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                NotifyOfPropertyChange(() => Model);
                NotifyOfPropertyChange(() => SelectedAddressLabel);
            }
        }

        public AddressType AddressType
        {
            get { return _addressType; }
            set { _addressType = value; RefreshAddressLabels(); }
        }

        public IAddressLabelService AddressLabelService
        {
            get { return _addressLabelService; }
            set { _addressLabelService = value; RefreshAddressLabels(); }
        }

        public bool IsMqttLabel
        {
            get { return _isMqttLabel; }
            set { _isMqttLabel = value; RefreshAddressLabels(); }
        }

        /// <summary>
        /// The labels offered; null until a label service is set.
        /// </summary>
        public List<IAddressLabel> AddressLabels
        {
            get { return _addressLabels; }
            private set
            {
                _addressLabels = value;
                NotifyOfPropertyChange(() => AddressLabels);
                NotifyOfPropertyChange(() => SelectedAddressLabel);
            }
        }

        public IAddressLabel SelectedAddressLabel
        {
            get { return AddressLabels?.FirstOrDefault(l => l.Id == Model?.AddressLabelId); }
            set
            {
                if (value == null || Model == null || Model.AddressLabelId == value.Id)
                    return;
                Model.AddressLabelId = value.Id;
                NotifyOfPropertyChange(() => SelectedAddressLabel);
                _eventAggregator.Publish(new AddressLabelSelectedMessage(Model));
            }
        }

        private void RefreshAddressLabels()
        {
            AddressLabels = AddressLabelService?.Labels
                .Where(l => l.Address.AddressType == AddressType && l.IsMqttLabel == IsMqttLabel)
                .ToList();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
    }
}
