/*
 * Screen conductor for the invalid-input model. It keeps at most one child, a
 * SmartAddressViewModel bound to the model's NotificationAddress. OnInitialize syncs the child to
 * the model's starting Notify value. After that, each Notify change from the model either creates
 * and activates a new child or deactivates and drops the current one. Locate reads one location
 * frame. For the Address frame it builds a child on the current address and hands the rest of the
 * locating context to it. Any other frame ends locating here.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Locating;
using FenviDor.View;
using Torvoto.Infrastructure;
using FenviDor;

namespace FenviDor.Hmi.Components.Common.InvalidInput
{
    public class InvalidInputViewModel : ConductorWithModel<object, InvalidInputInfo>.Collection.AllActive
    {
        private SmartAddressViewModel _addressView;
        private readonly IDependencyResolver _resolver;

        public SmartAddressViewModel AddressView
        {
            get { return _addressView; }
            private set
            {
                if (value == _addressView)
                    return;

                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public InvalidInputViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Needed because no Notify change event fires for the model's starting state.
            OnNotifyChanged();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == InvalidInputInfo.NotifyProperty.Name)
            {
                OnNotifyChanged();
            }

            base.ModelOnPropertyChanged(sender, e);
        }

        private void OnNotifyChanged()
        {
            // A new child is built each time Notify turns on. The model has already set
            // NotificationAddress by then, so the child binds to the restored or new address.
            if (Model.Notify)
            {
                var view = _resolver.Resolve<SmartAddressViewModel>();
                view.Model = Model.NotificationAddress;
                ActivateItem(view);
                AddressView = view;
            }
            else
            {
                // The true argument closes the child rather than only deactivating it.
                DeactivateItem(AddressView, true);
                AddressView = null;
            }
        }

        public Task Locate(
            LocatingContext locatingContext, 
            CancellationToken token,
            Action<Error> errorCallback)
        {
            // Dequeue consumes the frame whether or not it matches.
            if (locatingContext.Dequeue<IdentityLocationFrame>() == InvalidInputLocationTable.Address)
            {
                // Replaces AddressView with a child bound to the current notification address so
                // that locating can continue inside the address editor.
                AddressView = _resolver.Resolve<SmartAddressViewModel>();
                AddressView.Model = Model.NotificationAddress;
                return AddressView.Locate(
                    locatingContext,
                    token,
                    errorCallback);
            }

            // Any frame other than Address ends locating with an already completed task.
            return TaskExtensions.FromResult();
        }
    }
}
