/*
 * Edits the output address of an output setting by hosting a single SmartAddressViewModel as the
 * conductor's active item. OnInitialize creates that child and gives it Model.OutputAddress. It
 * also subscribes to the child's description changes and to the address model's DataType changes,
 * and both raise a change notification for OutputAddress.Model so bindings re-read the address.
 * The handlers are removed only when the view model is closed. Locate builds and activates a fresh
 * child in the same way and passes the locating request on to it.
 */
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Common.OutputSettings
{
    using Asynchronous;
    using FenviDor.View;

    using SmartAddressViewModel = Address.SmartAddressViewModel;

    public class OutputSettingsUsageViewModel : ConductorWithModel<object, OutputSettingsUsageInfo>
        , ILocator
    {
        private readonly IDependencyResolver _resolver;
        public SmartAddressViewModel OutputAddress
        {
            get => _outputAddress;
            set
            {
                // Assigning the same instance again is ignored, so no notification is raised for
                // it.
                if (value == _outputAddress) return;
                _outputAddress = value;
                NotifyOfPropertyChange(() => OutputAddress);
            }
        }
        private SmartAddressViewModel _outputAddress;

        public OutputSettingsUsageViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Model must already be set, since its OutputAddress is read here.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            OutputAddress = _resolver.Resolve<SmartAddressViewModel>();
            OutputAddress.Model = Model.OutputAddress;
            ActivateItem(OutputAddress);
            OutputAddress.DescriptionChanged += OutputAddress_DescriptionChanged;
            OutputAddress.Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only DataType changes are forwarded; other address properties raise no notification
            // here.
            if (e.PropertyName == "DataType")
            {
                NotifyOfPropertyChange(() => OutputAddress.Model);
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // A plain deactivation without close keeps the handlers attached.
            if (close&& OutputAddress!=null)
            {
                OutputAddress.DescriptionChanged -= OutputAddress_DescriptionChanged;
                if (OutputAddress.Model != null)
                {
                    OutputAddress.Model.PropertyChanged -= Model_PropertyChanged;
                }
            }
        }

        private void OutputAddress_DescriptionChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => OutputAddress.Model);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Replaces OutputAddress with a new child bound to the same address model; the
            // returned task is the child's own Locate.
            OutputAddress = _resolver.Resolve<SmartAddressViewModel>();
            OutputAddress.Model = Model.OutputAddress;
            ActivateItem(OutputAddress);
            return OutputAddress.Locate(locatingContext, token, errorCallback);
        }
    }
}
