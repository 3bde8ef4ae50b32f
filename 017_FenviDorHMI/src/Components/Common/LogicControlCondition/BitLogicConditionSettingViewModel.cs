/*
 * Edits a bit logic condition by hosting one SmartAddressViewModel bound to the model's Address.
 * OnInitialize creates and activates that address view. Locate rebuilds it when the next location
 * frame names the bit condition address, then forwards the remaining context to it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public class BitLogicConditionSettingViewModel
        : ConductorWithModel<object, BitLogicConditionInfo>,
            ILocator
    {
        private readonly IDependencyResolver _resolver;

        private SmartAddressViewModel _conditionAddress;

        public SmartAddressViewModel ConditionAddress
        {
            get => this._conditionAddress;
            set
            {
                if (value == this._conditionAddress)
                {
                    return;
                }

                this._conditionAddress = value;
                this.NotifyOfPropertyChange(() => this.ConditionAddress);
            }
        }

        public BitLogicConditionSettingViewModel(IDependencyResolver resolver)
        {
            // A null resolver throws immediately; the address view is built later in OnInitialize,
            // once Model is set.
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.ConditionAddress = this._resolver.Resolve<SmartAddressViewModel>();
            // The model is assigned before activation, so the address view starts with the
            // condition's address.
            this.ConditionAddress.Model = this.Model.Address;
            this.ActivateItem(this.ConditionAddress);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // An empty context is an error here and throws, instead of finishing quietly as the
            // word condition view does.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Bit condition should have frames.");
            }

            // The frame is dequeued, so the address view receives only what follows it. Any frame
            // other than BitConditionAddress throws NotRecognizedLocationFrameException.
            var conditionFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (conditionFrame == ConditionControlLocationTable.BitConditionAddress)
            {
                // A fresh address view replaces the current one and is activated before the
                // context is handed on.
                this.ConditionAddress = this._resolver.Resolve<SmartAddressViewModel>();
                this.ConditionAddress.Model = this.Model.Address;
                this.ActivateItem(this.ConditionAddress);
                return this.ConditionAddress.Locate(locatingContext, token, errorCallback);
            }

            throw new NotRecognizedLocationFrameException(conditionFrame);
        }
    }
}
