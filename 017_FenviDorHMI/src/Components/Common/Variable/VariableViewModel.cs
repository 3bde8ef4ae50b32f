/*
 * Presents a VariableInfo model and, while the model is in Variable mode, hosts an active
 * SmartAddressViewModel child bound to its address. The child is rebuilt when the view model
 * initializes, when the model is replaced after initialization and when the model's VariableType
 * changes; Constant mode closes and drops it. Locate passes a locate request on to that child when
 * the next frame names the variable.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.Variable
{
    public class VariableViewModel
        : ConductorWithModel<object, VariableInfo>.Collection.AllActive
    {
        private readonly IDependencyResolver _resolver;

        private SmartAddressViewModel _addressView;
        public SmartAddressViewModel AddressView
        {
            get { return _addressView; }
            private set
            {
                if (value == _addressView)
                {
                    return;
                }
                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        /// <summary>
        /// Starts at 0.1; the setter compares the boxed values by reference, not by number.
        /// </summary>
        private object _increment = 0.1;
        public object Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                if (value == _increment)
                {
                    return;
                }
                _increment = value;
                NotifyOfPropertyChange(() => Increment);
            }
        }
        public VariableViewModel([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }
            _resolver = resolver;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            OnVariableTypeChanged();
        }

        protected override void OnModelChanged(VariableInfo oldModel, VariableInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            // Before initialization OnInitialize builds the child, so only later model swaps close
            // the old child and build one for the new model.
            if (IsInitialized)
            {
                DeactivateItem(AddressView, true);
                OnVariableTypeChanged();
            }
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of VariableType rebuilds the child.
            if (e.PropertyName == VariableInfo.VariableTypeProperty.Name)
            {
                OnVariableTypeChanged();
            }
        }

        private void OnVariableTypeChanged()
        {
            // Returns while no model is set; each switch to Variable resolves a fresh address view
            // model bound to the model's current address.
            if (Model == null)
            {
                return;
            }
            switch (Model.VariableType)
            {
                case VariableType.Constant:
                    // Passing true closes the child before the reference is cleared.
                    DeactivateItem(AddressView, true);
                    AddressView = null;
                    break;
                case VariableType.Variable:
                    var addressView = _resolver.Resolve<SmartAddressViewModel>();
                    addressView.Model = Model.Variable;
                    ActivateItem(addressView);
                    AddressView = addressView;
                    break;
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue consumes the next frame; when it names the variable, an address view is
            // created if absent and the rest of the context goes to it, while any other frame
            // completes at once.
            if (locatingContext.Dequeue<IdentityLocationFrame>() == VariableLocationTable.Variable)
            {
                AddressView = AddressView ?? _resolver.Resolve<SmartAddressViewModel>();
                AddressView.Model = Model.Variable;
                return AddressView.Locate(locatingContext, token, errorCallback);
            }
            return FenviDor.TaskExtensions.FromResult();
        }
    }
}
