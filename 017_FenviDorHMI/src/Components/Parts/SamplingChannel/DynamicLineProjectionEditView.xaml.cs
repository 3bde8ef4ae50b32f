/*
 * Drives the editor for a dynamic line projection and shows a child address editor only while the
 * model's dynamic line colour option is on. Replacing the model and changing that option both lead
 * into one update method. That method creates, reuses or tears down the child address view model
 * and keeps it bound to the model's colour address. A locating request aimed at the colour address
 * builds and activates the child, then passes the request on to it.
 */
namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Torvoto.Infrastructure;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
    using FenviDor.Locating;
    using FenviDor.View;

    public class DynamicLineProjectionViewModel : ConductorWithModel<object, DynamicLineProjectionInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private SmartAddressViewModel _dynamicLineColorAddressView;

        public DynamicLineProjectionViewModel(IDependencyResolver resolver) =>
            this._resolver = resolver ?? throw new ArgumentNullException("resolver");

        public SmartAddressViewModel DynamicLineColorAddressView
        {
            get => this._dynamicLineColorAddressView;
            private set
            {
                // Returning early for the same instance avoids a redundant change notification to
                // the bound view.
                if (ReferenceEquals(value, this._dynamicLineColorAddressView)) return;
                this._dynamicLineColorAddressView = value;
                this.NotifyOfPropertyChange(() => this.DynamicLineColorAddressView);
            }
        }

        /// <summary>
        /// Only the colour flag matters here; other property changes on the model leave the child
        /// view untouched.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DynamicLineProjectionInfo.UseDynamicLineColor))
            {
                this.UpdateDynamicLineColorAddress();
            }
        }

        protected override void OnModelChanged(DynamicLineProjectionInfo oldModel, DynamicLineProjectionInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            // Runs after the base handler so the child view follows the new model, including being
            // torn down when the new model is null.
            this.UpdateDynamicLineColorAddress();
        }

        private void UpdateDynamicLineColorAddress()
        {
            if (this.Model != null && this.Model.UseDynamicLineColor)
            {
                // The child is resolved and activated once; while the flag stays on, later updates
                // only swap its model.
                if (this.DynamicLineColorAddressView == null)
                {
                    this.DynamicLineColorAddressView = this._resolver.Resolve<SmartAddressViewModel>();
                    this.DynamicLineColorAddressView.Model = this.Model.DynamicLineColorAddress;
                    this.ActivateItem(this.DynamicLineColorAddressView);
                }
                else
                {
                    this.DynamicLineColorAddressView.Model = this.Model.DynamicLineColorAddress;
                }
            }
            else
            {
                // Deactivates without closing, then drops the reference so that turning the flag
                // on again resolves a new child.
                this.DeactivateItem(this.DynamicLineColorAddressView, false);
                this.DynamicLineColorAddressView = null;
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (locatingContext.Peek<IdentityLocationFrame>() == TrendChartLocationTable.DynamicLineColorAddress)
            {
                this.DynamicLineColorAddressView = this._resolver.Resolve<SmartAddressViewModel>();
                this.DynamicLineColorAddressView.Model = this.Model?.DynamicLineColorAddress;
                this.ActivateItem(this.DynamicLineColorAddressView);
                return this.DynamicLineColorAddressView.Locate(locatingContext, token, errorCallback);
            }

            // Any other target completes at once without doing any work.
            return FenviDor.TaskExtensions.FromResult();
        }
    }
}
