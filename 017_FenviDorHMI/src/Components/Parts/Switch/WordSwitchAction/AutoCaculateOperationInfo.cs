/*
 * Editable CSLA model for an automatic-calculation action: it wraps a manual-calculation child
 * together with a flag and two integer timings. Load is the entry point. It stores the device and
 * address-label services, records the source data, builds the child from the resolver, copies the
 * scalar fields and returns the same instance for chaining. The child is loaded with the same data
 * type and services, so both levels share one device and address-label context.
 */
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Model;
using System;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class AutoCaculateOperationInfo : DataModelBase<AutoCaculateOperationInfo, AutoCaculateOperationData>
    {
        /// <summary>
        /// Used only in Load, to create a fresh ManualCaculateOperationInfo on each call; the
        /// constructor rejects null.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get;private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        #region ManualCaculate

        /// <summary>
        /// Registered as a child, so CSLA counts the child's edit state as part of this object's
        /// state and raises ChildChanged for edits made inside it.
        /// </summary>
        public static readonly PropertyInfo<ManualCaculateOperationInfo> ManualCaculateProperty
          = RegisterProperty<ManualCaculateOperationInfo>(c => c.ManualCaculate, RelationshipTypes.Child);

        /// <summary>
        /// Nothing assigns this except Load, so the value is non-null only after Load has run.
        /// </summary>
        [NotNull]
        public ManualCaculateOperationInfo ManualCaculate
        {
            get
            {
                return GetProperty(ManualCaculateProperty);
            }

            set
            {
                SetProperty(ManualCaculateProperty, value);
            }
        }

        #endregion

        #region ImmediatelyAfterAction

        public static readonly PropertyInfo<bool> ImmediatelyAfterActionProperty
          = RegisterProperty<bool>(c => c.ImmediatelyAfterAction);

        public bool ImmediatelyAfterAction
        {
            get
            {
                return GetProperty(ImmediatelyAfterActionProperty);
            }

            set
            {
                SetProperty(ImmediatelyAfterActionProperty, value);
            }
        }

        #endregion

        #region LagTime

        public static readonly PropertyInfo<int> LagTimeProperty
          = RegisterProperty<int>(c => c.LagTime);

        public int LagTime
        {
            get
            {
                return GetProperty(LagTimeProperty);
            }

            set
            {
                SetProperty(LagTimeProperty, value);
            }
        }

        #endregion

        #region ExecutionTime

        public static readonly PropertyInfo<int> ExecutionTimeProperty
          = RegisterProperty<int>(c => c.ExecutionTime);

        public int ExecutionTime
        {
            get
            {
                return GetProperty(ExecutionTimeProperty);
            }

            set
            {
                SetProperty(ExecutionTimeProperty, value);
            }
        }

        #endregion

        public AutoCaculateOperationInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public AutoCaculateOperationInfo Load([NotNull] AutoCaculateOperationData data, DataType? dataType, 
            [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // Each argument is checked as it is assigned. A null addressLabelService therefore
            // throws after DeviceService is already set, and a null data throws after both
            // services are set.
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));

            // BypassPropertyChecks lets the loaded values go in without CSLA authorization and
            // rule checks on each setter.
            using (BypassPropertyChecks)
            {
                // A new child is resolved on every call, so calling Load again replaces the
                // previous ManualCaculate instead of reloading it.
                ManualCaculate = _resolver.Resolve<ManualCaculateOperationInfo>().Load(data.ManualCaculate, dataType, deviceService, addressLabelService);
                ImmediatelyAfterAction = data.ImmediatelyAfterAction;
                LagTime = data.LagTime;
                ExecutionTime = data.ExecutionTime;
            }

            return this;
        }
    }
}
