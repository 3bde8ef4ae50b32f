/*
 * Editable model for a manual calculation word action: a loop direction, a pulse-width variable,
 * and optional upper and lower limit variables, all loaded from a stored data object. Business
 * rules tie them together. When the loop direction changes, LoopDirectionRule clears or restores
 * the limit that the parent usage's function type needs. A max/min rule requires a constant lower
 * limit below a constant upper limit. _preUpper and _preLower keep the last cleared limit, so
 * switching the direction back restores it rather than creating a fresh default. Load must run
 * first, because the rule builds defaults with the services Load stores.
 */
using Csla;
using Csla.Rules;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Model;
using System;
using Torvoto.Annotations;
using Csla.Rules.CommonRules;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Components.Common;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class ManualCaculateOperationInfo : DataModelBase<ManualCaculateOperationInfo, ManualCaculateOperationData>
    {
        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public ManualCaculateOperationInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public static readonly PropertyInfo<LoopDirectionType> LoopDirectionProperty = RegisterProperty<LoopDirectionType>(c => c.LoopDirection);
        public LoopDirectionType LoopDirection
        {
            get { return GetProperty(LoopDirectionProperty); }
            set { SetProperty(LoopDirectionProperty, value); }
        }

        /// <summary>
        /// Always loaded by Load, unlike the two limits, which stay null when the data has none.
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> PluseWithProperty = RegisterProperty<VariableInfo>(c => c.PluseWith, RelationshipTypes.Child);
        [NotNull]
        public VariableInfo PluseWith
        {
            get { return GetProperty(PluseWithProperty); }
            set { SetProperty(PluseWithProperty, value); }
        }

        public static readonly PropertyInfo<VariableInfo> UpperLimitProperty = RegisterProperty<VariableInfo>(c => c.UpperLimit, RelationshipTypes.Child);
        [CanBeNull]
        public VariableInfo UpperLimit
        {
            get { return GetProperty(UpperLimitProperty); }
            set { SetProperty(UpperLimitProperty, value); }
        }

        public static readonly PropertyInfo<VariableInfo> LowerLimitProperty = RegisterProperty<VariableInfo>(c => c.LowerLimit, RelationshipTypes.Child);
        [CanBeNull]
        public VariableInfo LowerLimit
        {
            get { return GetProperty(LowerLimitProperty); }
            set { SetProperty(LowerLimitProperty, value); }
        }

        /// <summary>
        /// Last limit variables seen; they are set when a limit is loaded or cleared and are reused
        /// by LoopDirectionRule.
        /// </summary>
        private VariableInfo _preUpper, _preLower;

        public ManualCaculateOperationInfo Load([NotNull]ManualCaculateOperationData data, DataType? dataType, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService)); ;
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService)); ;
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Rules are bypassed while loading, so setting LoopDirection here does not add or
            // remove limits.
            using (BypassPropertyChecks)
            {
                LoopDirection = data.LoopDirection;
                PluseWith = _resolver.Resolve<VariableInfo>().Load(data.PluseWith, dataType ?? DataType.String, deviceService, addressLabelService);
                if (data.UpperLimit != null)
                {
                    UpperLimit = _resolver.Resolve<VariableInfo>().Load(data.UpperLimit, dataType ?? DataType.String, deviceService, addressLabelService);
                    _preUpper = UpperLimit;
                }
                if (data.LowerLimit != null)
                {
                    LowerLimit = _resolver.Resolve<VariableInfo>().Load(data.LowerLimit, dataType ?? DataType.String, deviceService, addressLabelService);
                    _preLower = LowerLimit;
                }
            }
            // Because loading bypassed the rules, the UpperLimit rules, which hold the max/min
            // comparison, are run once explicitly so that a stored inverted range shows an error
            // straight away.
            BusinessRules.CheckRules(UpperLimitProperty);
            return this;
        }

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Any edit inside either limit variable, such as a new constant, is reported as an
            // UpperLimit change so the max/min comparison runs again.
            if (ReferenceEquals(e.ChildObject, UpperLimit) || ReferenceEquals(e.ChildObject, LowerLimit))
            {
                PropertyHasChanged(UpperLimitProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new LoopDirectionRule());
            // A change to LowerLimit also reruns UpperLimit's rules, so the range is checked
            // whichever limit is edited.
            BusinessRules.AddRule(new Dependency(LowerLimitProperty, UpperLimitProperty));
            AddMaxMinRule();
        }

        private class LoopDirectionRule : PropertyRule
        {
            public LoopDirectionRule() : base(LoopDirectionProperty)
            {
                // The rule runs only when LoopDirection itself is set: not when it is an affected
                // property of another rule, and not during CheckRules, so Load's explicit check
                // leaves the limits alone.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                // Both limits are declared as outputs because the rule replaces them through
                // AddOutValueAndSyncData.
                AffectedProperties.Add(UpperLimitProperty);
                AffectedProperties.Add(LowerLimitProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var info = (ManualCaculateOperationInfo)context.Target;
                WordSwitchActionInfo o = null;
                WordSwitchActionUsageInfo p = null;
                // The usage is either the direct parent or the parent of an enclosing
                // AutoCaculateOperationInfo; with any other parent, or no action above the usage,
                // the rule does nothing.
                var autoCaculateOperationInfo = info?.Parent as AutoCaculateOperationInfo;
                if (autoCaculateOperationInfo != null)
                {
                    p = autoCaculateOperationInfo.Parent as WordSwitchActionUsageInfo;
                    o = p?.Parent as WordSwitchActionInfo;
                }
                else
                {
                    var wordSwitchActionUsageInfo = info?.Parent as WordSwitchActionUsageInfo;
                    if (wordSwitchActionUsageInfo != null)
                    {
                        p = wordSwitchActionUsageInfo;
                        o = wordSwitchActionUsageInfo.Parent as WordSwitchActionInfo;
                    }
                    else return;
                }

                if (o == null || p == null) return;
                // Add and Increase work with a lower limit, Subtract and Decrease with an upper
                // limit; other function types change nothing.
                switch (p.FuncType)
                {
                    case SwitchWordFuncType.Add:
                    case SwitchWordFuncType.Increase:
                        // With no loop direction, the current lower limit is saved in _preLower
                        // and the property is set to null.
                        if (info.LoopDirection == LoopDirectionType.None)
                        {
                            info._preLower = info.LowerLimit;
                            info.AddOutValueAndSyncData(context, LowerLimitProperty, null);
                        }
                        else
                        {
                            // A saved variable is first retyped to the word address type. An
                            // existing limit is kept. Otherwise the saved one, or a new constant 0
                            // of that type, becomes the limit; for example, switching an Add
                            // action away from None with nothing saved gives LowerLimit = constant
                            // 0.
                            if (info._preLower != null) //恢复上次保存的变量
                                info._preLower.DataType = o.Address.DataType.Value;
                            if (info.LowerLimit != null)
                                break;
                            info.AddOutValueAndSyncData(context, LowerLimitProperty,
                                info._preLower ?? info._resolver.Resolve<VariableInfo>().Load(new VariableData(new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 0 }),
                                    o.Address.DataType.Value, info.DeviceService, info.AddressLabelService));
                        }
                        break;
                    case SwitchWordFuncType.Subtract:
                    case SwitchWordFuncType.Decrease:
                        if (info.LoopDirection == LoopDirectionType.None)
                        {
                            info._preUpper = info.UpperLimit;
                            info.AddOutValueAndSyncData(context, UpperLimitProperty, null);
                        }
                        else
                        {
                            // Mirrors the lower-limit branch; the default created when nothing was
                            // saved is constant 100 of the word address type.
                            if (info._preUpper != null) //恢复上次保存的变量
                                info._preUpper.DataType = o.Address.DataType.Value;
                            if (info.UpperLimit != null)
                                break;
                            info.AddOutValueAndSyncData(context, UpperLimitProperty,
                                info._preUpper ?? (info._resolver.Resolve<VariableInfo>().Load(new VariableData(new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 100 }),
                                    o.Address.DataType.Value, info.DeviceService, info.AddressLabelService)));
                        }
                        break;
                }
            }
        }

        private void AddMaxMinRule()
        {
            var rule = new Lambda(UpperLimitProperty, t =>
            {
                var operationInfo = t.Target as ManualCaculateOperationInfo;
                // Limits are not compared when there is no loop direction, since one of them has
                // been cleared.
                if (operationInfo.LoopDirection == LoopDirectionType.None) return;
                // The check applies only when both limits are constants; variable or missing
                // limits pass. Equal values also fail, so lower 100 and upper 100 produce the
                // error.
                if (operationInfo.UpperLimit?.VariableType == VariableType.Constant && operationInfo.LowerLimit?.VariableType == VariableType.Constant)
                {
                    if (Convert.ToDecimal(operationInfo.LowerLimit.Constant) >= Convert.ToDecimal(operationInfo.UpperLimit.Constant))
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}"));
                }
            });
            BusinessRules.AddRule(rule);
        }
    }
}
