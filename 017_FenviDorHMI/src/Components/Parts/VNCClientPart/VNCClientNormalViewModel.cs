/*
 * View model for the VNC client part's general settings, conducting four SmartAddressViewModel
 * children that are all active together. OnInitialize resolves one child per address of the
 * VNCClientNormalInfo model and binds it to that address. It also subscribes to each address's
 * PropertyChanged, so a nested edit is re-raised on the model as a change of the matching
 * property. Closing the screen removes those subscriptions. Locate reads the next identity frame
 * and forwards the locating request to the child it names. The Model must be assigned and loaded
 * before initialization, since OnInitialize dereferences its four address properties.
 */
using Torvoto.Annotations;
using Caliburn.Micro;
using ICSharpCode.Core;
using System.ComponentModel;
using System;
using System.Threading.Tasks;
using System.Threading;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;


namespace FenviDor.Hmi.Components.Parts.VNCClientPart
{
    public class VNCClientNormalViewModel : ConductorWithModel<object, VNCClientNormalInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Recomputed from the model on every read; nothing in this class raises a change
        /// notification for it.
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

        private SmartAddressViewModel _startAddressView;
        public SmartAddressViewModel StartAddressView
        {
            get { return _startAddressView; }
            set 
            {
                // Assigning the same child again is a no-op, so no redundant change notification
                // reaches the view.
                if(Equals(value, _startAddressView))
                {
                    return;
                }

                _startAddressView = value;
                
                NotifyOfPropertyChange(() => StartAddressView);
            }
        }

        private SmartAddressViewModel _ipAddressInputView;
        public SmartAddressViewModel IpAddressInputView
        {
            get { return _ipAddressInputView; }
            set
            {
                if (Equals(value, _ipAddressInputView))
                {
                    return;
                }

                _ipAddressInputView = value;

                NotifyOfPropertyChange(() => IpAddressInputView);
            }
        }

        private SmartAddressViewModel _portAddressView;
        public SmartAddressViewModel PortAddressView
        {
            get { return _portAddressView; }
            private set
            {
                if (Equals(value, _portAddressView))
                {
                    return;
                }

                _portAddressView = value;
                NotifyOfPropertyChange(() => PortAddressView);
            }
        }

        private SmartAddressViewModel _passwordAddressView;
        public SmartAddressViewModel PasswordAddressView
        {
            get { return _passwordAddressView; }
            private set
            {
                if (Equals(value, _passwordAddressView))
                {
                    return;
                }

                _passwordAddressView = value;
                NotifyOfPropertyChange(() => PasswordAddressView);
            }
        }
        
        public VNCClientNormalViewModel(IDependencyResolver resolver)
        {
            DisplayName = StringParser.Parse("${res:FileBrowserPart.NormalInfo.TagName}");
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Each child comes from its own Resolve call, gets its address model and is activated,
            // so under AllActive it is active whenever this screen is.
            StartAddressView = _resolver.Resolve<SmartAddressViewModel>();
            StartAddressView.Model = Model.StartAddress;
            StartAddressView.IsDataTypeVisibility = false;
            ActivateItem(StartAddressView);

            IpAddressInputView = _resolver.Resolve<SmartAddressViewModel>();
            IpAddressInputView.Model = Model.IPAddress;
            IpAddressInputView.IsDataTypeVisibility = false;
            ActivateItem(IpAddressInputView);

            PortAddressView = _resolver.Resolve<SmartAddressViewModel>();
            PortAddressView.Model = Model.PortAddress;
            // Only the port child sets IsDataTypeVisibility to true. In the model, the IP and
            // password addresses have IsDataTypeEditable set to false and the port address does
            // not.
            PortAddressView.IsDataTypeVisibility = true;
            ActivateItem(PortAddressView);
            
            PasswordAddressView = _resolver.Resolve<SmartAddressViewModel>();
            PasswordAddressView.Model = Model.PasswordAddress;
            PasswordAddressView.IsDataTypeVisibility = false;
            ActivateItem(PasswordAddressView);
            
            // Subscribed after the children are created. Each handler ignores which nested
            // property changed and always reports the whole address property, so any edit inside
            // IPAddress raises IPAddressProperty on the model.
            Model.StartAddress.PropertyChanged += StartAddress_PropertyChanged;
            Model.IPAddress.PropertyChanged += IPAddress_PropertyChanged;
            Model.PortAddress.PropertyChanged += PortAddress_PropertyChanged;
            Model.PasswordAddress.PropertyChanged += PasswordAddress_PropertyChanged;

        }


        private void StartAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.HandlePropertyChangedEvent(VNCClientNormalInfo.StartAddressProperty);
        }

        private void IPAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.HandlePropertyChangedEvent(VNCClientNormalInfo.IPAddressProperty);
        }

        private void PortAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.HandlePropertyChangedEvent(VNCClientNormalInfo.PortAddressProperty);
        }

        private void PasswordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.HandlePropertyChangedEvent(VNCClientNormalInfo.PasswordAddressProperty);
        }

        /// <summary>
        /// Handlers are removed only when the screen closes, because OnInitialize, which adds them,
        /// runs once per instance; a plain deactivation keeps them for the next activation. Without
        /// removal, the model's address objects would keep this view model reachable and keep
        /// calling into it.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            if (close)
            {
                Model.StartAddress.PropertyChanged -= StartAddress_PropertyChanged;
                Model.IPAddress.PropertyChanged -= IPAddress_PropertyChanged;
                Model.PortAddress.PropertyChanged -= PortAddress_PropertyChanged;
                Model.PasswordAddress.PropertyChanged -= PasswordAddress_PropertyChanged;
            }
        }

        public Task Locate([NotNull]LocatingContext locatingContext, CancellationToken token, [NotNull]Action<Error> errorCallback)
        {
            // The frame is compared by equality with the four VNCClientLocationTable entries. On a
            // match, the same context, token and callback go to that child.
            var locationResult = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationResult == VNCClientLocationTable.StartAddressView)
            {
                // The children are created in OnInitialize, so locating before initialization
                // would reach a null child.
                return StartAddressView.Locate(locatingContext, token, errorCallback);
            }

            if (locationResult == VNCClientLocationTable.IpAddressInputView)
            {
                return IpAddressInputView.Locate(locatingContext, token, errorCallback);
            }          

            if (locationResult == VNCClientLocationTable.PortAddressView)
            {
                return PortAddressView.Locate(locatingContext, token, errorCallback);
            }

            if (locationResult == VNCClientLocationTable.PasswordAddressView)
            {
                return PasswordAddressView.Locate(locatingContext, token, errorCallback);
            }

            // A frame naming none of the four children throws synchronously instead of returning a
            // faulted task, so callers see the exception at the call itself.
            throw new NotRecognizedLocationFrameException(locationResult);
        }
    }
}
