/*
 * Holds the numeric range limits of a recipe setting as a CSLA business object: whether limits
 * apply, the minimum and maximum as variable-or-constant values, and the colour and blink used
 * when a value goes past either bound. Load fills it from a NumericLimitData with property checks
 * bypassed, so the business rules and the change hook below do not fire during loading. After
 * loading, the rules keep the maximum above the minimum when both are constants. Toggling UseLimit
 * drops the limit objects or restores them, clamping restored constants to the range of the
 * setting's formula data type. Turning either overflow flag off parks the chosen colour and blink
 * in private fields and puts defaults in their place, and turning it on again brings them back.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.NumericLimit;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using System;
using System.Linq;

namespace FenviDor.Hmi.Components.Common.NumericLimit
{
    using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
    using FenviDor.Hmi.Models.Components.Common.NumericLimit;
    using FenviDor.Hmi.Components.Parts.Recipe.DataConfig;

    public class NumericLimitInfo : DataModelBase<NumericLimitInfo, NumericLimitData>, INumericLimitData
    {
        #region Private Field(s)
        /// <summary>
        /// Creates the VariableInfo instances for the limits, both in Load and in UseLimitRule when
        /// limits are switched back on.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Limit object saved when UseLimit is switched off, so switching it on again restores it
        /// instead of building a new one; stays null until the first switch-off.
        /// </summary>
        private VariableInfo _preMinLimit;
        private VariableInfo _preMaxLimit;
        /// <summary>
        /// Colour and blink saved while the matching overflow flag is off; Load seeds them, so
        /// turning the flag off and on again returns the loaded values.
        /// </summary>
        private string _preOverflowMinColor;
        private bool _preOverflowMinBlink;
        private string _preOverflowMaxColor;
        private bool _preOverflowMaxBlink;
        #endregion

        #region Properties
        /// <summary>
        /// Kept from Load so UseLimitRule can build new limit variables against the same device and
        /// label services.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }
        public static readonly PropertyInfo<bool> UseLimitProperty
            = RegisterProperty<bool>(c => c.UseLimit);
        /// <summary>
        /// 使用数值范围限制
        /// </summary>
        public bool UseLimit
        {
            get => GetProperty(UseLimitProperty);
            set => SetProperty(UseLimitProperty, value);
        }

        /// <summary>
        /// May be null: Load doesn't set it when data.UseLimit is false, and UseLimitRule sets it
        /// to null when UseLimit is cleared.
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> MinLimitProperty
            = RegisterProperty<VariableInfo>(c => c.MinLimit);

        /// <summary>
        /// 最小值
        /// </summary>
        public VariableInfo MinLimit
        {
            get => GetProperty(MinLimitProperty);
            set => SetProperty(MinLimitProperty, value);
        }

        public static readonly PropertyInfo<bool> OverflowMinValueProperty
            = RegisterProperty<bool>(c => c.OverflowMinValue);

        /// <summary>
        /// 最小值越界自动变色
        /// </summary>
        public bool OverflowMinValue
        {
            get => GetProperty(OverflowMinValueProperty);
            set => SetProperty(OverflowMinValueProperty, value);
        }

        public static readonly PropertyInfo<string> OverflowMinColorProperty
            = RegisterProperty<string>(c => c.OverflowMinColor);

        /// <summary>
        /// 越下限色
        /// </summary>
        public string OverflowMinColor
        {
            get => GetProperty(OverflowMinColorProperty);
            set => SetProperty(OverflowMinColorProperty, value);
        }

        public static readonly PropertyInfo<bool> OverflowMinBlinkProperty
            = RegisterProperty<bool>(c => c.OverflowMinBlink);

        /// <summary>
        /// 下限越界闪烁
        /// </summary>
        public bool OverflowMinBlink
        {
            get => GetProperty(OverflowMinBlinkProperty);
            set => SetProperty(OverflowMinBlinkProperty, value);
        }

        public static readonly PropertyInfo<VariableInfo> MaxLimitProperty
            = RegisterProperty<VariableInfo>(c => c.MaxLimit);

        /// <summary>
        /// 最大值
        /// </summary>
        public VariableInfo MaxLimit
        {
            get => GetProperty(MaxLimitProperty);
            set => SetProperty(MaxLimitProperty, value);
        }

        public static readonly PropertyInfo<bool> OverflowMaxValueProperty
            = RegisterProperty<bool>(c => c.OverflowMaxValue);

        /// <summary>
        /// 最大值越界自动变色
        /// </summary>
        public bool OverflowMaxValue
        {
            get => GetProperty(OverflowMaxValueProperty);
            set => SetProperty(OverflowMaxValueProperty, value);
        }

        public static readonly PropertyInfo<string> OverflowMaxColorProperty
            = RegisterProperty<string>(c => c.OverflowMaxColor);

        /// <summary>
        /// 越上限色
        /// </summary>
        public string OverflowMaxColor
        {
            get => GetProperty(OverflowMaxColorProperty);
            set => SetProperty(OverflowMaxColorProperty, value);
        }

        public static readonly PropertyInfo<bool> OverflowMaxBlinkProperty
            = RegisterProperty<bool>(c => c.OverflowMaxBlink);

        /// <summary>
        /// 上限越界闪烁
        /// </summary>
        public bool OverflowMaxBlink
        {
            get => GetProperty(OverflowMaxBlinkProperty);
            set => SetProperty(OverflowMaxBlinkProperty, value);
        }

        /// <summary>
        /// The interface exposes the limits as IVariable; these forward to the typed properties.
        /// </summary>
        IVariable INumericLimitData.MinLimit => MinLimit;
        IVariable INumericLimitData.MaxLimit => MaxLimit;
        #endregion

        #region Constructor(s)
        public NumericLimitInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Public Method(s)
        /// <summary>
        /// Must run before the object is used: it sets the services, Data and the properties from
        /// the given record, and returns this so it can be chained after Resolve. When
        /// data.UseLimit is false only UseLimit is copied, and the limits and overflow settings
        /// keep their current values.
        /// </summary>
        [NotNull]
        public NumericLimitInfo Load([NotNull]NumericLimitData data,
            [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService,
            DataType dateType, DataTypeCase dataTypeCase)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Inside BypassPropertyChecks the setters skip business rules and change
            // notifications, so UseLimitRule and the PropertyHasChanged override don't run while
            // loading; that is why the saved colour and blink fields are filled by hand below.
            using (BypassPropertyChecks)
            {
                UseLimit = data.UseLimit;
                if (data.UseLimit)
                {
                    // Settings of Enum type keep their limits as Int16 values.
                    var dt = dateType == DataType.Enum ? DataType.Int16 : dateType;
                     MinLimit = _resolver.Resolve<VariableInfo>()
                        .Load(data.MinLimit, dt, deviceService, addressLabelService, null, null, dataTypeCase);
                    MaxLimit = _resolver.Resolve<VariableInfo>()
                        .Load(data.MaxLimit, dt, deviceService, addressLabelService, null, null, dataTypeCase);

                    // A constant limit is re-boxed as the value type for dt; a variable limit is
                    // left as loaded.
                    if (MinLimit.VariableType == VariableType.Constant)
                    {
                        MinLimit.Constant = DataTypeHelper.UnBoxingValueByDataType(dt, MinLimit.Constant);
                    }
                    OverflowMinValue = data.OverflowMinValue;
                    OverflowMinColor = data.OverflowMinColor;
                    OverflowMinBlink = data.OverflowMinBlink;
                    _preOverflowMinColor = OverflowMinColor;
                    _preOverflowMinBlink = OverflowMinBlink;
                    if (MaxLimit.VariableType == VariableType.Constant)
                    {
                        MaxLimit.Constant = DataTypeHelper.UnBoxingValueByDataType(dt, MaxLimit.Constant);
                    }
                    OverflowMaxValue = data.OverflowMaxValue;
                    OverflowMaxColor = data.OverflowMaxColor;
                    OverflowMaxBlink = data.OverflowMaxBlink;
                    _preOverflowMaxColor = OverflowMaxColor;
                    _preOverflowMaxBlink = OverflowMaxBlink;
                }
            }
            return this;
        }

        #endregion

        #region Protected Method(S)
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new UseLimitRule());
            // When MinLimit changes, the rules attached to MaxLimit run again, and the
            // max-above-min check is one of them.
            BusinessRules.AddRule(new Dependency(MinLimitProperty, MaxLimitProperty));
            AddMaxMinLimitRule();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // An edit inside a limit object, such as its constant, doesn't replace the MinLimit or
            // MaxLimit reference, so this reports MaxLimit as changed to run the comparison rule
            // again.
            if(e.ChildObject==MinLimit|| e.ChildObject==MaxLimit)
            {
                PropertyHasChanged(MaxLimitProperty);
            }
        }

        #endregion

        #region Private Method(s)
        /// <summary>
        /// 添加最大值最小值规则
        /// </summary>
        private void AddMaxMinLimitRule()
        {
            // The rule compares only when both limits are constants; if either is a variable or
            // null, nothing is checked. Values are converted to decimal and equal values are
            // rejected too: min 10 with max 10 gives the error, while min 10 with max 11 passes.
            var limitRule = new Lambda(MaxLimitProperty, (t) =>
            {
                var limit = (NumericLimitInfo)t.Target;

                //添加最大值大于最小值规则
                if (limit.MaxLimit?.VariableType == VariableType.Constant
                    && limit.MinLimit?.VariableType == VariableType.Constant)
                    if (Convert.ToDecimal(limit.MinLimit.Constant)
                        >= Convert.ToDecimal(limit.MaxLimit.Constant))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}"));//最大值不能小于等于最小值
                    }
            });
            BusinessRules.AddRule(limitRule);
        }

        /// <summary>
        /// Runs after each property change made outside BypassPropertyChecks. Setting the blink and
        /// colour here re-enters this method for those properties, which match neither branch, so
        /// it does not loop.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            if (property == OverflowMaxValueProperty)
            {
                // Turning the flag off saves the user's choice and puts in non-blinking red;
                // turning it on restores what was saved, so a colour set to Green before switching
                // off comes back as Green.
                if (!OverflowMaxValue)
                {
                    _preOverflowMaxBlink = OverflowMaxBlink;
                    _preOverflowMaxColor = OverflowMaxColor;
                    OverflowMaxBlink = false;
                    OverflowMaxColor = "Red";
                }
                else
                {
                    OverflowMaxBlink = _preOverflowMaxBlink;
                    OverflowMaxColor = _preOverflowMaxColor;
                }
            }

            if (property == OverflowMinValueProperty)
            {
                // Same as for the upper bound, with blue as the default colour.
                if (!OverflowMinValue)
                {
                    _preOverflowMinBlink = OverflowMinBlink;
                    _preOverflowMinColor = OverflowMinColor;
                    OverflowMinBlink = false;
                    OverflowMinColor = "Blue";
                }
                else
                {
                    OverflowMinBlink = _preOverflowMinBlink;
                    OverflowMinColor = _preOverflowMinColor;
                }
            }
        }
        #endregion

        #region Private Class(es)
        /// <summary>
        /// Runs only when UseLimit itself is set: it is not run as an affected property or by
        /// CheckRules, and it may write new values to MinLimit and MaxLimit.
        /// </summary>
        private class UseLimitRule : PropertyRule
        {
            public UseLimitRule() : base(UseLimitProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(MinLimitProperty);
                AffectedProperties.Add(MaxLimitProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (NumericLimitInfo)context.Target;
                // Expects this object inside a RecipeItemSettingInfo, which sits in a
                // RecipeItemSettingInfoList owned by a RecipeSettingInfo; that recipe's formula
                // supplies this setting's data type, matched by Id.
                var settingInfo = target.Parent as RecipeItemSettingInfo;
                var settingDTO = (settingInfo.Parent as RecipeItemSettingInfoList).Parent as RecipeSettingInfo;
                var formulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                var dataType = formulaService.GetFormula(settingDTO.RecipeId.Value).DataProperty.FormulaDataInfos.FirstOrDefault(t => t.Id == settingInfo.Id)?.DataType;
                // If the formula has no entry for this setting, the limits are left unchanged.
                if (!dataType.HasValue) return;

                // Switching off keeps the current limit objects for later and outputs null for
                // both properties.
                if (!target.UseLimit)
                {
                    target._preMinLimit = target.MinLimit;
                    target._preMaxLimit = target.MaxLimit;
                    target.AddOutValueAndSyncData(context, MinLimitProperty, null);
                    target.AddOutValueAndSyncData(context, MaxLimitProperty, null);
                }
                else
                {
                    // Switching on retypes any saved limit to the current data type and clamps its
                    // constant into the type's range. The minimum is raised to the type minimum if
                    // below it, and the maximum is lowered to the type maximum if above it. For a
                    // type ranging 0..255, a saved minimum of -3 becomes 0 and a saved maximum of
                    // 200 stays 200.
                    DataTypeHelper.GetMaxMinValue(out var minValue, out var maxValue, dataType.Value);
                    if (target._preMinLimit != null)
                    {
                        var val = target._preMinLimit.Constant;
                        target._preMinLimit.DataType = dataType.Value;
                        if (target._preMinLimit.VariableType == VariableType.Variable)
                        {
                            target._preMinLimit.Variable.DataType = dataType;
                        }
                        // The comparison goes through Double, so very large 64-bit values are
                        // compared after that conversion.
                        target._preMinLimit.Constant = Convert.ToDouble(val) < Convert.ToDouble(minValue)
                            ? DataTypeHelper.UnBoxingValueByDataType(dataType.Value, minValue)
                            : DataTypeHelper.UnBoxingValueByDataType(dataType.Value, val);
                    }

                    if (target._preMaxLimit != null)
                    {
                        var val = target._preMaxLimit.Constant;
                        target._preMaxLimit.DataType = dataType.Value;
                        if (target._preMaxLimit.VariableType == VariableType.Variable)
                        {
                            target._preMaxLimit.Variable.DataType = dataType;
                        }
                        target._preMaxLimit.Constant = Convert.ToDouble(val) > Convert.ToDouble(maxValue)
                            ? DataTypeHelper.UnBoxingValueByDataType(dataType.Value, maxValue)
                           : DataTypeHelper.UnBoxingValueByDataType(dataType.Value, val);
                    }

                    // When no limit was saved, as on the first switch-on after loading with limits
                    // off, a new constant limit holds the type's own minimum; the same happens for
                    // the maximum below.
                    target.AddOutValueAndSyncData(context,
                        MinLimitProperty, target._preMinLimit ?? target._resolver.Resolve<VariableInfo>()
                        .Load(new VariableData(new FenviDor.Components.Common.VariableDto()
                        {
                            Constant = minValue,
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                            Variable = new Address.AddressDto()
                            {
                                AddressType = AddressTypeDto.Const,
                                DataType = dataType.Value.ToDto()
                            }
                        }), dataType.Value,
                        target.DeviceService, target.AddressLabelService,
                        null, null, DataTypeCase.Modbus));

                    target.AddOutValueAndSyncData(context,
                     MaxLimitProperty, target._preMaxLimit ?? target._resolver.Resolve<VariableInfo>()
                     .Load(new VariableData(new FenviDor.Components.Common.VariableDto()
                     {
                         Constant = maxValue,
                         VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                         Variable = new Address.AddressDto()
                         {
                             AddressType = AddressTypeDto.Const,
                             DataType = dataType.Value.ToDto()
                         }
                     }), dataType.Value,
                     target.DeviceService, target.AddressLabelService,
                     null, null, DataTypeCase.Modbus));
                }
            }
        }
        #endregion
    }
}
