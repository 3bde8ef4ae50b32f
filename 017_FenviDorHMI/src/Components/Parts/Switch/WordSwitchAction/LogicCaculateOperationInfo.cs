/*
 * Holds the editable model of a logic-calculation word switch action: a logic mode and one child
 * variable, both filled in by Load from a stored data object. Load must be called after
 * construction. It records the device and address-label services and keeps the data object as
 * Data. It then builds the child VariableInfo through the dependency resolver, so the variable
 * receives its own dependencies.
 */
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Model;
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Common.Variable;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class LogicCaculateOperationInfo : DataModelBase<LogicCaculateOperationInfo, LogicCaculateOperationData>
    {
        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public LogicCaculateOperationInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver)); ;
        }
        public static readonly PropertyInfo<SwitchLogicMode> LogicModeProperty = RegisterProperty<SwitchLogicMode>(c => c.LogicMode);
        public SwitchLogicMode LogicMode
        {
            get { return GetProperty(LogicModeProperty); }
            set { SetProperty(LogicModeProperty, value); }
        }
        /// <summary>
        /// Registered as a child relationship, so edits inside the variable reach this object as
        /// child-changed events instead of being invisible to it.
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> LogicDataProperty = RegisterProperty<VariableInfo>(c => c.LogicData, RelationshipTypes.Child);
        [NotNull]
        public VariableInfo LogicData
        {
            get { return GetProperty(LogicDataProperty); }
            set { SetProperty(LogicDataProperty, value); }
        }

        public LogicCaculateOperationInfo Load([NotNull]LogicCaculateOperationData data, DataType? dataType, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService)); ;
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService)); ;
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Assignments made while BypassPropertyChecks is active skip business rules and
            // authorization, so loading stored values does not run the property rules.
            using (BypassPropertyChecks)
            {
                LogicMode = data.LogicMode;
                // Without a dataType the variable is loaded as String; for example, Load(data,
                // null, ...) gives a String-typed LogicData.
                LogicData = _resolver.Resolve<VariableInfo>()
                    .Load(data.LogicData, dataType ?? DataType.String, deviceService, addressLabelService);
            }

            return this;
        }
    }
}
