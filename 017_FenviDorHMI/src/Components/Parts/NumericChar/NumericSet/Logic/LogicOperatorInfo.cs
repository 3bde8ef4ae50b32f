/*
 * Business object for one logic step of a numeric set. It holds the logic operator and an operand
 * variable, and Load fills both from a LogicOperatorData record. The constructor only keeps the
 * resolver. Load must run before the services or the operand are used, because it sets Data,
 * stores the device and address-label services and builds the operand through the resolver.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Model;
using Csla;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Logic
{
    public class LogicOperatorInfo : DataModelBase<LogicOperatorInfo, LogicOperatorData>, ILogicOperator
    {
        /// <summary>
        /// Used in Load to create a new VariableInfo for the operand each time data is loaded.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public static readonly PropertyInfo<NumericalLogicType> LogicTypeProperty = RegisterProperty<NumericalLogicType>(c => c.LogicType);
        public NumericalLogicType LogicType
        {
            get => GetProperty(LogicTypeProperty);
            set => SetProperty(LogicTypeProperty, value);
        }

        public static readonly PropertyInfo<VariableInfo> LogicValueProperty = RegisterProperty<VariableInfo>(c => c.LogicValue);
        public VariableInfo LogicValue
        {
            get => GetProperty(LogicValueProperty);
            set => SetProperty(LogicValueProperty, value);
        }
        /// <summary>
        /// Exposes the same VariableInfo through the ILogicOperator interface, typed as IVariable.
        /// </summary>
        IVariable ILogicOperator.LogicValue => LogicValue;

        public LogicOperatorInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new System.ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Returns this, so creation and loading can be chained. A null data throws before anything
        /// changes. A null service throws after the earlier arguments have already been stored.
        /// </summary>
        public LogicOperatorInfo Load(LogicOperatorData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new System.ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new System.ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new System.ArgumentNullException(nameof(addressLabelService));

            // Values copied from the record are set with CSLA's property checks bypassed, so
            // loading does not run the checks that a normal property set would.
            using (BypassPropertyChecks)
            {
                LogicType = data.LogicType;
                // The operand always loads as Int16 here. The view model later retypes it from the
                // part's data type.
                LogicValue = _resolver.Resolve<VariableInfo>().Load(data.LogicValue, Hmi.DataType.Int16, deviceService, addressLabelService);
            }
            return this;
        }
    }
}
