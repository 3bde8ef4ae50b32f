/*
 * Editable CSLA model for a set-constant action. A VariableInfo child carries the value, and an
 * EncodingInfo child carries the text encoding. Load checks and stores the services and data,
 * builds the children from the resolver with property checks bypassed and returns the same
 * instance. The function type passed to Load decides whether Encoding is built but is not kept, so
 * the view model's own FuncType must match it.
 */
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Encoding;
using FenviDor.Hmi.Device;
using FenviDor.Model;
using System;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    /// Editable model for setting a constant or a string. Encoding is loaded only for ASCII
    /// and otherwise stays null.
    /// </summary>
    public class ConstSetOperationInfo : DataModelBase<ConstSetOperationInfo, ConstSetOperationData>
    {
        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        #region ConstSet

        /// <summary>
        /// Registered as a child, so edits inside the VariableInfo reach this model's parents as
        /// child-change events; the view model relies on these to recount words.
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> ConstSetProperty
          = RegisterProperty<VariableInfo>(c => c.ConstSet, RelationshipTypes.Child);

        [NotNull]
        public VariableInfo ConstSet
        {
            get { return GetProperty(ConstSetProperty); }
            set { SetProperty(ConstSetProperty, value); }
        }

        #endregion

        #region Encoding

        public static readonly PropertyInfo<EncodingInfo> EncodingProperty
            = RegisterProperty<EncodingInfo>(c => c.Encoding, RelationshipTypes.Child);

        [CanBeNull]
        public EncodingInfo Encoding
        {
            get { return GetProperty(EncodingProperty); }
            set { SetProperty(EncodingProperty, value); }
        }

        /// <summary>
        /// Holds the same instance Load placed in Encoding for ASCII.
        /// </summary>
        private EncodingInfo _preEncoding;

        #endregion

        public ConstSetOperationInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public ConstSetOperationInfo Load([NotNull]ConstSetOperationData data, DataType? dataType,[NotNull] IDeviceService deviceService, 
            [NotNull] IAddressLabelService addressLabelService, SwitchWordFuncType type)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));

            using (BypassPropertyChecks)
            {
                // A null dataType falls back to Int32, so the constant child always receives a
                // concrete type.
                ConstSet = _resolver.Resolve<VariableInfo>().Load(data.ConstSet, dataType ?? DataType.Int32, deviceService, addressLabelService,
                    null, null, FenviDor.Models.HMI.DataTypeCase.CONSTANT,false,"");
                // For any other type Encoding keeps whatever it held before, which is null on a
                // first Load.
                if (type== SwitchWordFuncType.ASCII)
                {
                    Encoding = _resolver.Resolve<EncodingInfo>().Load(data.Encoding);
                    _preEncoding = Encoding;
                }
            }

            return this;
        }
    } 
}
