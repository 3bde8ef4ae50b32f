/*
 * Models a value that is either a typed constant or a device address, chosen by VariableType, as a
 * CSLA object loaded from a VariableData record. Load fills the properties with checks bypassed,
 * runs the DataType rules to set the type's full limits and refit the constant, lays any caller
 * range over them and then validates the constant. Later edits go through business rules: changing
 * VariableType swaps between Constant and Variable and keeps the other side in _preVariable or
 * _preConsant, changing DataType resets the range and refits the value, and changes to type or
 * range revalidate the constant.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Model;
using FenviDor.Services;

namespace FenviDor.Hmi.Components.Common.Variable
{
    [Serializable]
    public class VariableInfo
        : DataModelBase<VariableInfo, VariableData>
        , IVariable
    {
        /// <summary>
        /// Creates NewAddressInfo models when Load or VariableTypeRule needs an address.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Set by Load and handed to every address model made later, so Load must run before
        /// VariableType is switched to Variable.
        /// </summary>
        private IDeviceService _deviceService;
        private IAddressLabelService _addressLabelService;
        /// <summary>
        /// Address kept while in Constant mode, so switching back to Variable restores it instead
        /// of creating a new word address.
        /// </summary>
        private NewAddressInfo _preVariable;
        /// <summary>
        /// Constant kept while in Variable mode; VariableTypeRule restores it on the way back and
        /// DataTypeRule refits it when the type changes.
        /// </summary>
        private object _preConsant;
        /// <summary>
        /// Plain fields rather than managed properties; their setters push changes to the address
        /// model through OnPropertyChanged.
        /// </summary>
        private FenviDor.Models.HMI.DataTypeCase _dataTypeCase;
        private bool _isVariableDataTypeEditable;

        public VariableType VariableType
        {
            get { return GetProperty(VariableTypeProperty); }
            set { SetProperty(VariableTypeProperty, value); }
        }

        public bool IsConstant
        {
            get { return GetProperty(IsFormulaProperty); }
            set { SetProperty(IsFormulaProperty, value); }
        }

        public object Constant
        {
            get { return GetProperty(ConstantProperty); }
            set { SetProperty(ConstantProperty, value); }
        }

        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public object Minimum
        {
            get { return GetProperty(MinimumProperty); }
            set { SetProperty(MinimumProperty, value); }
        }

        public object Maximum
        {
            get { return GetProperty(MaximumProperty); }
            set { SetProperty(MaximumProperty, value); }
        }

        public string FormatString
        {
            get { return GetProperty(FormatStringProperty); }
            set { SetProperty(FormatStringProperty, value); }
        }

        [CanBeNull]
        public NewAddressInfo Variable
        {
            get { return GetProperty(VariableProperty); }
            set { SetProperty(VariableProperty, value); }
        }

        INewAddress IVariable.Variable
        {
            get { return Variable; }
        }

        public FenviDor.Models.HMI.DataTypeCase DataTypeCase
        {
            get
            {
                return _dataTypeCase;
            }
            set
            {
                if (value == _dataTypeCase)
                {
                    return;
                }
                _dataTypeCase = value;
                OnPropertyChanged(nameof(DataTypeCase));
            }
        }

        public bool IsVariableDataTypeEditable
        {
            get
            {
                return _isVariableDataTypeEditable;
            }
            set
            {
                if (value == _isVariableDataTypeEditable)
                {
                    return;
                }
                _isVariableDataTypeEditable = value;
                OnPropertyChanged(nameof(IsVariableDataTypeEditable));
            }
        }

        public VariableInfo([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }
            _resolver = resolver;
        }

        //模型初始化
        public VariableInfo Load([NotNull] VariableData data, DataType dataType, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, object minimum = null, object maximum = null, FenviDor.Models.HMI.DataTypeCase dataTypeCase = FenviDor.Models.HMI.DataTypeCase.StandardDataType, bool isVariableDataTypeEditable = true, string formatString = "")
        {
            // Data and both services are stored first; a null throws before any property is set.
            Data = data ?? throw new ArgumentNullException("data");
            _deviceService = deviceService ?? throw new ArgumentNullException("deviceService");
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException("addressLabelService");
            // Checks are bypassed so setting VariableType here does not fire VariableTypeRule,
            // which would replace the constant or address just loaded.
            using (BypassPropertyChecks)
            {
                DataType = dataType;
                Minimum = minimum;
                Maximum = maximum;
                FormatString = formatString;
                VariableType = data.VariableType;
                IsConstant = data.IsConstant;
                // Only the side for the stored kind is loaded; the other stays null until a later
                // switch.
                switch (VariableType)
                {
                    case VariableType.Constant:
                        Constant = DataTypeHelper.UnBoxingValueByDataType(dataType, data.Constant);
                        break;
                    case VariableType.Variable:
                        // The address gets the same services, case and edit flag, and _preVariable
                        // starts as this address.
                        Variable = _resolver.Resolve<NewAddressInfo>().Load(data.Variable, deviceService, addressLabelService, dataTypeCase, isVariableDataTypeEditable, true);
                        _preVariable = Variable;
                        break;
                }
                // Fields are set directly so OnPropertyChanged does not push the same values into
                // the address a second time.
                _dataTypeCase = dataTypeCase;
                _isVariableDataTypeEditable = isVariableDataTypeEditable;
            }
            // Runs DataTypeRule, which sets Minimum and Maximum to the type's full limits and
            // refits the constant, or in Variable mode pushes the type into the address.
            BusinessRules.CheckRules(DataTypeProperty);
            // A range given by the caller takes the place of the full type limits set by DataTypeRule.
            using (BypassPropertyChecks)
            {
                Minimum = minimum ?? Minimum;
                Maximum = maximum ?? Maximum;
            }
            // Validates against the final range: with Short and a caller range of 0 to 100, a
            // constant of 150 gets NotInRangeError although it fits a short.
            BusinessRules.CheckRules(ConstantProperty);
            return this;
        }

        /// <summary>
        /// Keeps the address model in step with the two plain fields; in Constant mode there is no
        /// address, so nothing is pushed.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(DataTypeCase):
                    if (VariableType == VariableType.Variable)
                    {
                        Variable.DataTypeCase = DataTypeCase;
                    }
                    break;
                case nameof(IsVariableDataTypeEditable):
                    if (VariableType == VariableType.Variable)
                    {
                        Variable.IsDataTypeEditable = IsVariableDataTypeEditable;
                    }
                    break;
            }
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// The Dependency rules make any change to VariableType, DataType, Minimum or Maximum rerun
        /// the Constant rules, so ConstantValidateRule rechecks the value against the new state.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new ConstantValidateRule());
            BusinessRules.AddRule(new Dependency(VariableTypeProperty, ConstantProperty));
            BusinessRules.AddRule(new Dependency(DataTypeProperty, ConstantProperty));
            BusinessRules.AddRule(new Dependency(MinimumProperty, ConstantProperty));
            BusinessRules.AddRule(new Dependency(MaximumProperty, ConstantProperty));
            BusinessRules.AddRule(new VariableTypeRule());
            BusinessRules.AddRule(new DataTypeRule());
        }

        //校正范围值
        public void SetMinMaxValue(object min, object max)
        {
            // Unlike Init, these setters keep property checks, so each new bound reruns the
            // Constant rules through the Dependency rules and revalidates the constant.
            Maximum = DataTypeHelper.UnBoxingValueByDataType(DataType, max);
            Minimum = DataTypeHelper.UnBoxingValueByDataType(DataType, min);
        }

        /// <summary>
        /// DataType, the range and the format come to Load as arguments rather than from
        /// VariableData, and these four report no sync need; every other property defers to the
        /// base.
        /// </summary>
        protected override bool IsPropertyNeedSync(IPropertyInfo property)
        {
            if (property == DataTypeProperty
                || property == MinimumProperty
                || property == MaximumProperty
                || property == FormatStringProperty)
            {
                return false;
            }
            return base.IsPropertyNeedSync(property);
        }

        /// <summary>
        /// Range, type and format are set with checks bypassed so DataTypeRule cannot replace the
        /// given range with the type's limits; only the constant passes through its setter and is
        /// validated. A decimalValue of 2 with FParameter gives FormatString "F2"; other types keep
        /// their format. OnUnknownPropertyChanged then signals a change of all properties so
        /// bindings refresh.
        /// </summary>
        public void Init(object max, object min, DataType dataType, object constant, int decimalValue)
        {
            using (BypassPropertyChecks)
            {
                Maximum = max;
                Minimum = min;
                DataType = dataType;
                if (VariableType == VariableType.Variable && Variable != null)
                {
                    // The address takes the new type here because the bypass keeps DataTypeRule
                    // from doing it.
                    Variable.DataType = dataType;
                }
                if (DataType == DataType.FParameter)
                {
                    FormatString = "F" + decimalValue;
                }
            }
            Constant = DataTypeHelper.ConvertDataType(constant, dataType);
            OnUnknownPropertyChanged();
        }

        public static readonly PropertyInfo<VariableType> VariableTypeProperty = RegisterProperty<VariableType>(c => c.VariableType);
        public static readonly PropertyInfo<bool> IsFormulaProperty = RegisterProperty<bool>(c => c.IsConstant);
        public static readonly PropertyInfo<object> ConstantProperty = RegisterProperty<object>(c => c.Constant);
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);
        public static readonly PropertyInfo<object> MinimumProperty = RegisterProperty<object>(c => c.Minimum);
        public static readonly PropertyInfo<object> MaximumProperty = RegisterProperty<object>(c => c.Maximum);
        public static readonly PropertyInfo<string> FormatStringProperty = RegisterProperty<string>(c => c.FormatString);
        public static readonly PropertyInfo<NewAddressInfo> VariableProperty = RegisterProperty<NewAddressInfo>(c => c.Variable);

        /// <summary>
        /// Requires nonempty text for String and otherwise a value between Minimum and Maximum;
        /// Variable mode and a RatioConversionInfo parent skip the check.
        /// </summary>
        private class ConstantValidateRule : BusinessRule
        {
            public ConstantValidateRule()
                : base(ConstantProperty)
            { }

            protected override void Execute(RuleContext context)
            {
                var target = (VariableInfo)context.Target;
                if (target.VariableType != VariableType.Constant)
                {
                    return;
                }
                if (target.Parent != null && target.Parent is Hmi.Components.Parts.NumericChar.NumericSet.Ratio.RatioConversionInfo)
                {
                    return;
                }
                if (target.DataType == DataType.String)
                {
                    if (string.IsNullOrEmpty(target.Constant?.ToString()))
                    {
                        context.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchWordFuncInfo.AddASCIIConstantNull}"));
                        return;
                    }
                }
                object min, max;
                // IsInRange hands back the limits it compared against, which fill the error text.
                if (!VariableHelper.IsInRange(target.DataType, target.Constant, target.Minimum, target.Maximum, out min, out max))
                {
                    context.AddErrorResult(Fs.StringParser.Format("${res:NotInRangeError}", min, max));
                }
            }
        }

        /// <summary>
        /// Runs only when VariableType itself is set: it is left out of CheckRules and of runs as
        /// an affected property, so Load and other rules never swap the mode.
        /// </summary>
        private class VariableTypeRule : PropertyRule
        {
            public VariableTypeRule()
                : base(VariableTypeProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(ConstantProperty);
                AffectedProperties.Add(VariableProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (VariableInfo)context.Target;
                switch (target.VariableType)
                {
                    case VariableType.Constant:
                        // The current address is parked, and the kept constant comes back, or the
                        // type's default if none was kept.
                        target._preVariable = target.Variable;
                        target.AddOutValueAndSyncData(context, VariableProperty, null);
                        target.AddOutValueAndSyncData(context, ConstantProperty, target._preConsant ?? VariableHelper.GetDefault(target.DataType));
                        break;
                    case VariableType.Variable:
                        // The constant is parked; a parked address is reused after taking the
                        // current case, type and edit flag, otherwise a new word address of the
                        // current type is built with the services from Load.
                        target._preConsant = target.Constant;
                        NewAddressInfo newVariable;
                        if (target._preVariable != null)
                        {
                            newVariable = target._preVariable;
                            newVariable.DataTypeCase = target.DataTypeCase;
                            newVariable.DataType = target.DataType;
                            newVariable.IsDataTypeEditable = target.IsVariableDataTypeEditable;
                        }
                        else
                        {
                            newVariable = target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target._deviceService, target.DataType, true), target._deviceService, target._addressLabelService, target.DataTypeCase, target.IsVariableDataTypeEditable, true);
                        }
                        target.AddOutValueAndSyncData(context, VariableProperty, newVariable);
                        target.AddOutValueAndSyncData(context, ConstantProperty, null);
                        break;
                }
            }
        }

        /// <summary>
        /// Fits the model to a new DataType: Minimum and Maximum become the type's full limits from
        /// GetMaxMinValue, and a constant outside them is replaced by the type's default.
        /// </summary>
        private class DataTypeRule : BusinessRule
        {
            public DataTypeRule()
                : base(DataTypeProperty)
            {
                AffectedProperties.Add(ConstantProperty);
                AffectedProperties.Add(MinimumProperty);
                AffectedProperties.Add(MaximumProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (VariableInfo)context.Target;
                object min, max;
                DataTypeHelper.GetMaxMinValue(out min, out max, target.DataType);
                if (target.VariableType == VariableType.Constant)
                {
                    // Text types keep their constant and return before the range is set, so
                    // Minimum and Maximum keep their old values.
                    if (target.DataType == DataType.String || target.DataType == DataType.NumericChar)
                    {
                        return;
                    }
                    // If the Short limits are -32768 to 32767, a constant of 70000 becomes the
                    // default, while 100 is kept and converted to the Short type.
                    if (Convert.ToDecimal(target.Constant) < Convert.ToDecimal(min) || Convert.ToDecimal(target.Constant) > Convert.ToDecimal(max))
                    {
                        target.AddOutValueAndSyncData(context, ConstantProperty, VariableHelper.GetDefault(target.DataType));
                    }
                    else
                    {
                        target.AddOutValueAndSyncData(context, ConstantProperty, DataTypeHelper.UnBoxingValueByDataType(target.DataType, target.Constant));
                    }
                }
                else
                {
                    // The address takes the type, and the parked constant is refitted the same way
                    // so a later switch to Constant restores a valid value.
                    target.Variable.DataType = target.DataType;
                    // For String, or with no parked constant, the rule returns before Minimum and
                    // Maximum are set.
                    if (target.DataType == DataType.String || target._preConsant == null)
                    {
                        return;
                    }
                    if (Convert.ToDecimal(target._preConsant) < Convert.ToDecimal(min) || Convert.ToDecimal(target._preConsant) > Convert.ToDecimal(max))
                    {
                        target._preConsant = VariableHelper.GetDefault(target.DataType);
                    }
                    else
                    {
                        target._preConsant = DataTypeHelper.UnBoxingValueByDataType(target.DataType, target._preConsant);
                    }
                }
                target.AddOutValueAndSyncData(context, MinimumProperty, min);
                target.AddOutValueAndSyncData(context, MaximumProperty, max);
            }
        }
    }
}
