/*
 * Holds the editable settings of one sampling channel: optional dot marking, optional line
 * marking, a minimum/maximum pair and optional statistics, as a CSLA business object built from a
 * SamplingChannelSettingData record. Load copies each flag from the record, builds the child
 * object for each flag that is set, and builds both bounds whenever the record is non-null. Three
 * property rules react when a flag is toggled: they clear the child or rebuild it from the copy
 * cached in the matching _pre field. A lambda rule on MinValue rejects bad bounds, and
 * OnChildChanged reruns that rule whenever either bound or its variable changes.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.DotMark;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 采样通道设置
    /// </summary>
    public class SamplingChannelSettingInfo : DataModelBase<SamplingChannelSettingInfo, SamplingChannelSettingData>, ISamplingChannelSetting
    {
        /// <summary>
        /// Each property is stored by CSLA's field manager; properties registered as Child hold
        /// settings objects whose edits reach this object through OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<bool> IsDotMarkProperty = RegisterProperty<bool>(c => c.IsDotMark);
        public static readonly PropertyInfo<DotMarkSettingInfo> DotMarkSettingProperty = RegisterProperty<DotMarkSettingInfo>(c => c.DotMarkSetting, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsLineMarkProperty = RegisterProperty<bool>(c => c.IsLineMark);
        public static readonly PropertyInfo<DynamicLineProjectionInfo> DynamicLineSettingProperty = RegisterProperty<DynamicLineProjectionInfo>(c => c.DynamicLineSetting, RelationshipTypes.Child);
        public static readonly PropertyInfo<VariableInfo> MinValueProperty = RegisterProperty<VariableInfo>(c => c.MinValue, RelationshipTypes.Child);
        public static readonly PropertyInfo<VariableInfo> MaxValueProperty = RegisterProperty<VariableInfo>(c => c.MaxValue, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UseStatisticsProperty = RegisterProperty<bool>(c => c.UseStatistics);
        public static readonly PropertyInfo<SamplingChannelStatisticInfo> StatisticSettingProperty = RegisterProperty<SamplingChannelStatisticInfo>(c => c.StatisticSetting, RelationshipTypes.Child);

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// These fields hold the child most recently set aside when its flag was turned off, or the
        /// one built in Load. The flag rules read their Data to rebuild a new child when the flag
        /// is turned back on.
        /// </summary>
        private DotMarkSettingInfo _preDotSetting;
        private DynamicLineProjectionInfo _preLineSetting;
        private SamplingChannelStatisticInfo _preStatisticSetting;

        /// <summary>
        /// Load captures these services. The line-mark and statistics rules pass them when
        /// rebuilding children, and the minimum rule falls back to them when no project is current.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// 是否使用目标标记
        /// </summary>
        public bool IsDotMark
        {
            get => GetProperty(IsDotMarkProperty);
            set => SetProperty(IsDotMarkProperty, value);
        }

        /// <summary>
        /// 目标标记样式
        /// </summary>
        public DotMarkSettingInfo DotMarkSetting
        {
            get => GetProperty(DotMarkSettingProperty);
            set => SetProperty(DotMarkSettingProperty, value);
        }

        /// <summary>
        /// 是否使用线型标记
        /// </summary>
        public bool IsLineMark
        {
            get => GetProperty(IsLineMarkProperty);
            set => SetProperty(IsLineMarkProperty, value);
        }

        /// <summary>
        /// 动态线型标记
        /// </summary>
        public DynamicLineProjectionInfo DynamicLineSetting
        {
            get => GetProperty(DynamicLineSettingProperty);
            set => SetProperty(DynamicLineSettingProperty, value);
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public VariableInfo MinValue
        {
            get => GetProperty(MinValueProperty);
            set => SetProperty(MinValueProperty, value);
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public VariableInfo MaxValue
        {
            get => GetProperty(MaxValueProperty);
            set => SetProperty(MaxValueProperty, value);
        }

        /// <summary>
        /// 使用统计
        /// </summary>
        public bool UseStatistics
        {
            get => GetProperty(UseStatisticsProperty);
            set => SetProperty(UseStatisticsProperty, value);
        }

        /// <summary>
        /// 统计信息
        /// </summary>
        public SamplingChannelStatisticInfo StatisticSetting
        {
            get => GetProperty(StatisticSettingProperty);
            set => SetProperty(StatisticSettingProperty, value);
        }

        /// <summary>
        /// The explicit interface members expose the same children under interface types;
        /// LineMarkSetting maps to DynamicLineSetting.
        /// </summary>
        IDynamicLineProjection ISamplingChannelSetting.LineMarkSetting => DynamicLineSetting;
        IVariable ISamplingChannelSetting.MinValue => MinValue;
        IVariable ISamplingChannelSetting.MaxValue => MaxValue;
        ISamplingChannelStatistic ISamplingChannelSetting.StatisticSetting => StatisticSetting;

        public SamplingChannelSettingInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        }                

        [NotNull]
        public SamplingChannelSettingInfo Load([NotNull] SamplingChannelSettingData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService, DataType dateType)
        {
            // A null record returns a new, unloaded instance instead of this one, so callers must
            // use the return value; on that instance the services and Data are left unset.
            if (data == null)
            {
                return new SamplingChannelSettingInfo(_resolver);
            }

            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));

            // BypassPropertyChecks stops business rules from running while properties are
            // assigned. Without it, the flag rules would fire during loading and clear or rebuild
            // the children.
            using (BypassPropertyChecks)
            {
                IsDotMark = data.IsDotMark;
                // A child whose flag is off stays null and its _pre cache also stays null. If that
                // flag is enabled later, the rule finds no cache and the setting remains null.
                if (data.IsDotMark)
                {
                    DotMarkSetting = _resolver.Resolve<DotMarkSettingInfo>().Load(data.DotMarkSetting);
                    _preDotSetting = DotMarkSetting;
                }

                IsLineMark = data.IsLineMark;
                if (data.IsLineMark)
                {
                    DynamicLineSetting = _resolver.Resolve<DynamicLineProjectionInfo>().Load(data.DynamicLineSetting, deviceService, addressLabelService);
                    _preLineSetting = DynamicLineSetting;
                }


                // Both bounds are built whatever the flags say. The same dateType is passed to
                // each, and null is passed for the last two Load arguments.
                MinValue = _resolver.Resolve<VariableInfo>().Load(data.MinValue, dateType, deviceService,
                    addressLabelService, null, null);
                MaxValue = _resolver.Resolve<VariableInfo>().Load(data.MaxValue, dateType, deviceService,
                    addressLabelService, null, null);

                UseStatistics = data.UseStatistics;
                if (data.UseStatistics)
                {
                    StatisticSetting = _resolver.Resolve<SamplingChannelStatisticInfo>().Load(data.StatisticSetting, deviceService, addressLabelService);
                    _preStatisticSetting = StatisticSetting;
                }
            }
            // Returns this so the call can be chained directly after Resolve.
            return this;
        }

        #region BusinessRules

        /// <summary>
        /// The three flag rules are registered first, then the lambda rule that validates the
        /// bounds on MinValue.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new IsDotMarkRule());
            BusinessRules.AddRule(new IsLineMarkRule());
            BusinessRules.AddRule(new UseStatisticRule());
            AddMinimunBusinessRule();
        }

        /// <summary>
        /// Changes inside either bound are reported as a change of MinValueProperty so the lambda
        /// rule registered on it checks the pair again. For example, editing MaxValue's constant
        /// reruns the min-below-max test.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // MinValue and MaxValue must be non-null here, because every child change dereferences
            // them.
            if (ReferenceEquals(e.ChildObject, this.MinValue) || ReferenceEquals(e.ChildObject, this.MaxValue)
                || ReferenceEquals(e.ChildObject, this.MinValue.Variable) || ReferenceEquals(e.ChildObject, this.MaxValue.Variable))
            {
                PropertyHasChanged(MinValueProperty);
            }

            // When both bounds are variables, edits on the Raw object under each variable also
            // trigger a fresh check.
            if (this.MinValue.VariableType == VariableType.Variable && this.MaxValue.VariableType == VariableType.Variable)
            {
                if (ReferenceEquals(e.ChildObject, this.MinValue.Variable.Raw) || ReferenceEquals(e.ChildObject, this.MaxValue.Variable.Raw))
                {
                    PropertyHasChanged(MinValueProperty);
                }
            }
        }

        /// <summary>
        /// The rule is attached to MinValue, so any error is shown against MinValue even when
        /// MaxValue was the one edited.
        /// </summary>
        private void AddMinimunBusinessRule()
        {
            var newRule = new Csla.Rules.CommonRules.Lambda(MinValueProperty, t =>
            {
                var target = (SamplingChannelSettingInfo)t.Target;
                // This check applies only when both bounds are constants.
                if (target.MinValue.VariableType == VariableType.Constant && target.MaxValue.VariableType == VariableType.Constant)
                {
                    // The constants are compared as doubles, and only a minimum strictly below the
                    // maximum passes. For example, min 5 with max 5 fails, as does min 10 with max
                    // 3.
                    if (Convert.ToDouble(target.MinValue.Constant) >= Convert.ToDouble(target.MaxValue.Constant))
                    {
                        t.AddErrorResult(TrendChartChannelItemChecker.CompareTwoDataModel);
                    }
                }
                // The services come from the current project when one is open; otherwise the ones
                // stored by Load are used.
                var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService ?? target.DeviceService;
                var addressLabelService = HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService ?? target.AddressLabelService;
                if (target.MinValue.VariableType == VariableType.Variable && target.MaxValue.VariableType == VariableType.Variable)
                {
                    if (target.MinValue.VariableType == VariableType.Variable && target.MaxValue.VariableType == VariableType.Variable
                    && target.MinValue.Variable.IsValid && target.MaxValue.Variable.IsValid)
                    {
                        // Two variable bounds conflict when their abbreviations are equal strings,
                        // and this test runs only when both variables report IsValid. A pair with
                        // one constant and one variable passes both checks.
                        var minStr = target.MinValue.Variable?.GetAbbreviation(deviceService, addressLabelService, 0, false, string.Empty);
                        var maxStr = target.MaxValue.Variable?.GetAbbreviation(deviceService, addressLabelService, 0, false, string.Empty);
                        if (minStr == maxStr)
                        {
                            t.AddErrorResult(TrendChartScaleChecker.AddressConflicted());
                        }
                    }
                }
            });
            BusinessRules.AddRule(newRule);
        }

        /// <summary>
        /// The rule runs only when IsDotMark itself is set, not during CheckRules or as an affected
        /// property. Its output goes to DotMarkSetting.
        /// </summary>
        private class IsDotMarkRule : PropertyRule
        {
            public IsDotMarkRule()
                : base(IsDotMarkProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(DotMarkSettingProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (SamplingChannelSettingInfo)context.Target;
                // Turning the flag off caches the current child in _preDotSetting and sets
                // DotMarkSetting to null through AddOutValueAndSyncData.
                if (!target.IsDotMark)
                {
                    target._preDotSetting = target.DotMarkSetting;

                    target.AddOutValueAndSyncData(context, DotMarkSettingProperty, null);
                }
                else if (target._preDotSetting != null)
                {
                    target.AddOutValueAndSyncData(context, DotMarkSettingProperty,
                        target._resolver.Resolve<DotMarkSettingInfo>().Load(target._preDotSetting.Data));
                }
            }
        }

        /// <summary>
        /// This rule follows the same pattern for line marking. When rebuilding, it passes the
        /// services that Load stored on the target.
        /// </summary>
        private class IsLineMarkRule : PropertyRule
        {
            public IsLineMarkRule()
                : base(IsLineMarkProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(DynamicLineSettingProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (SamplingChannelSettingInfo)context.Target;
                if (!target.IsLineMark)
                {
                    // The current line setting is kept before being cleared, so toggling the flag
                    // off and on restores its data.
                    target._preLineSetting = target.DynamicLineSetting;

                    target.AddOutValueAndSyncData(context, DynamicLineSettingProperty, null);

                }
                else if (target._preLineSetting != null)
                {
                    target.AddOutValueAndSyncData(context, DynamicLineSettingProperty,
                        target._resolver.Resolve<DynamicLineProjectionInfo>().Load(target._preLineSetting.Data, target.DeviceService, target.AddressLabelService));
                }
            }
        }

        /// <summary>
        /// This rule follows the same pattern for statistics and also passes the services stored by
        /// Load.
        /// </summary>
        private class UseStatisticRule : PropertyRule
        {
            public UseStatisticRule()
                : base(UseStatisticsProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(StatisticSettingProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (SamplingChannelSettingInfo)context.Target;
                if (!target.UseStatistics)
                {
                    // The current statistics child is cached before it is cleared, so it can be
                    // rebuilt from its Data when the flag is turned back on.
                    target._preStatisticSetting = target.StatisticSetting;

                    target.AddOutValueAndSyncData(context, StatisticSettingProperty, null);
                }
                else if (target._preStatisticSetting != null)
                {
                    target.AddOutValueAndSyncData(context, StatisticSettingProperty,
                       target._resolver.Resolve<SamplingChannelStatisticInfo>().Load(target._preStatisticSetting.Data, target.DeviceService, target.AddressLabelService));
                }
            }
        }

        #endregion
    }
}
