using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.Keyboard
{
    /// <summary>
    /// Hosts the keyboard settings editor (<see cref="KeyboardConfigView"/>) of a numeric input or a recipe.
    /// KeyboardType says which keyboard the host offers; CanBitControl lets a host switch the bit-control
    /// option off.
    /// </summary>
    public class KeyboardConfigViewModel : ScreenWithModel<KeyboardConfigInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private SmartAddressViewModel _boardTypeBitAddress;

        public KeyboardConfigViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// The editor of the model's bit-control address (the view's BoardTypeBitAddress); null while the model has none.
        /// </summary>
        public SmartAddressViewModel BoardTypeBitAddress
        {
            get { return _boardTypeBitAddress; }
            private set
            {
                if (value == _boardTypeBitAddress) return;
                _boardTypeBitAddress = value;
                NotifyOfPropertyChange(() => BoardTypeBitAddress);
            }
        }

        protected override void OnModelChanged(KeyboardConfigInfo oldModel, KeyboardConfigInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            ShowBitControlAddress();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == nameof(KeyboardConfigInfo.BitControlAddress))
                ShowBitControlAddress();
        }

        private void ShowBitControlAddress()
        {
            var address = Model?.BitControlAddress;
            if (address == null)
            {
                BoardTypeBitAddress = null;
                return;
            }
            var view = _resolver.Resolve<SmartAddressViewModel>();
            view.Model = address;
            BoardTypeBitAddress = view;
        }

        /// <summary>
        /// Only the bit-control address frame goes on to its editor; any other frame completes at once.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == KeyBoardConfigLocationTable.BitControlAddress && BoardTypeBitAddress != null)
                return BoardTypeBitAddress.Locate(locatingContext, token, errorCallback);
            return TaskExtensions.FromResult();
        }

        private bool _canBitControl = true;
        private KeyboardType _keyboardType;

        public bool CanBitControl
        {
            get { return _canBitControl; }
            set
            {
                if (value == _canBitControl) return;
                _canBitControl = value;
                NotifyOfPropertyChange(() => CanBitControl);
            }
        }

        public KeyboardType KeyboardType
        {
            get { return _keyboardType; }
            set
            {
                if (value == _keyboardType) return;
                _keyboardType = value;
                NotifyOfPropertyChange(() => KeyboardType);
            }
        }
    }
}
