/*
 * Conductor screen that edits the control address of a DynamicGraphInfo through a child address
 * view model. OnInitialize always resolves that child but binds and activates it only when
 * UseDynamicGraph is set. UseGraph repeats the binding for the case where the flag is turned on
 * later. Description changes from the child and "DataType" changes in the model's children both
 * raise a property change so that bindings reread the address. Locate passes the request to the
 * child when the next frame names the control address.
 */
using System;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Csla.Core;
using FenviDor.Hmi.Address;
using FenviDor.Model;
using Torvoto.Infrastructure;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.DynamicGraph
{
    public sealed class DynamicGraphViewModel : ConductorWithModel<object, DynamicGraphInfo>
        , ILocator
    {
        #region Fields
        private readonly IDependencyResolver _resolver;

        private SmartAddressViewModel _controlAddressView;

        /// <summary>
        /// Stored and announced here, with no other logic in this class.
        /// </summary>
        private bool _isSettingsVisible;

        private bool _canRotate;
        #endregion
        #region Public Properties
        public SmartAddressViewModel ControlAddressView
        {
            get { return _controlAddressView; }
            set
            {
                if (_controlAddressView == value)
                {
                    return;
                }
                _controlAddressView = value;
                NotifyOfPropertyChange(() => ControlAddressView);
            }
        }

        public bool IsSettingsVisible
        {
            get { return _isSettingsVisible; }
            set
            {
                if (_isSettingsVisible == value)
                    return;
                _isSettingsVisible = value;
                NotifyOfPropertyChange(() => IsSettingsVisible);
            }
        }

        public bool CanRotate
        {
            get { return _canRotate; }
            set
            {
                if (_canRotate == value)
                    return;
                _canRotate = value;
                NotifyOfPropertyChange(() => CanRotate);
            }
        }
        #endregion

        #region Constructors

        public DynamicGraphViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.DisplayName}");
            // Rotation is enabled by default.
            CanRotate = true;
        }

        #endregion

        #region Functions

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The child is resolved even when the graph is unused, so UseGraph and Locate always
            // find a non-null child after initialization.
            ControlAddressView = _resolver.Resolve<SmartAddressViewModel>();
            if (Model.UseDynamicGraph)
            {
                ControlAddressView.Model = Model.ControlAddress;
                ActivateItem(ControlAddressView);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (ControlAddressView != null)
            {
                // The subscription is made when the view loads and removed only when the screen is
                // deactivated with close set to true.
                ControlAddressView.DescriptionChanged += ControlAddressView_DescriptionChanged;
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close && ControlAddressView != null)
            {
                ControlAddressView.DescriptionChanged -= ControlAddressView_DescriptionChanged;
            }
        }

        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            // Child-change events that carry no property-change args are ignored.
            if (e.PropertyChangedArgs==null)
            {
                return;
            }
            // The property name is matched as a literal string.
            if (e.PropertyChangedArgs.PropertyName == "DataType")
            {
                // Caliburn's expression overload takes the final member name, so this raises a
                // change named "Model" on this screen.
                NotifyOfPropertyChange(() => ControlAddressView.Model);
            }
        }

        private void ControlAddressView_DescriptionChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => ControlAddressView.Model);
        }
        #endregion

        /// <summary>
        /// Binds and activates the child when the flag is on. When the flag is off, the child is
        /// left as it is.
        /// </summary>
        public void UseGraph()
        {
            if (Model.UseDynamicGraph)
            {
                ControlAddressView.Model = Model.ControlAddress;
                ActivateItem(ControlAddressView);
            }
        }


        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue consumes the frame, so the child sees only the rest of the path. Any other
            // frame ends locating with a completed task.
            if (locatingContext.Dequeue<IdentityLocationFrame>() == DynamicGraphLocationTable.ControlAddress)
            {
                // The nested task is returned, so callers wait for locating inside the
                // address editor to finish.
                return ControlAddressView.Locate(locatingContext, token, errorCallback);
            }
            return TaskExtensions.FromResult();
        }
    }
}
