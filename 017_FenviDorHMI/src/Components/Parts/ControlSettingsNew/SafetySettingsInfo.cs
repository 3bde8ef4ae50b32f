/*
 * Turns stored safety settings (press time, confirmation, waiting time, interval and operation
 * recording) into an editable CSLA object. Load copies the plain values and builds the localized
 * texts only when recording is on and texts exist. A business rule on IsRecordOperation then keeps
 * LocalizedTexts in step with recording: turning recording off stores the texts aside and clears
 * the property, and turning it on supplies the texts again. The rule and Load share the resolver
 * and the stored-texts field.
 */
using System;
using Csla;
using Csla.Rules;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Model;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    public class SafetySettingsInfo : DataModelBase<SafetySettingsInfo, SafetySettingsData>
    {
        /// <summary>
        /// 按键时间最小值
        /// </summary>
        public static readonly PropertyInfo<uint> MinPressTimeProperty = RegisterProperty<uint>(c => c.MinPressTime);
        public uint MinPressTime
        {
            get => GetProperty(MinPressTimeProperty);
            set => SetProperty(MinPressTimeProperty, value);
        }

        /// <summary>
        /// 操作时确认提示
        /// </summary>
        public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty = RegisterProperty<bool>(c => c.IsConfirmBeforeOperation);
        public bool IsConfirmBeforeOperation
        {
            get => GetProperty(IsConfirmBeforeOperationProperty);
            set => SetProperty(IsConfirmBeforeOperationProperty, value);
        }

        /// <summary>
        /// 操作等待时间
        /// </summary>
        public static readonly PropertyInfo<uint> WaitingTimeProperty = RegisterProperty<uint>(c => c.WaitingTime);
        public uint WaitingTime
        {
            get => GetProperty(WaitingTimeProperty);
            set => SetProperty(WaitingTimeProperty, value);
        }

        /// <summary>
        /// 记录操作履历
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordOperationProperty = RegisterProperty<bool>(c => c.IsRecordOperation);
        public bool IsRecordOperation
        {
            get => GetProperty(IsRecordOperationProperty);
            set => SetProperty(IsRecordOperationProperty, value);
        }

        /// <summary>
        /// 记录操作时的信息
        /// </summary>
        public static readonly PropertyInfo<LocalizedTextsInfo> LocalizedTextsProperty = RegisterProperty<LocalizedTextsInfo>(c => c.LocalizedTexts, RelationshipTypes.Child);
        /// <summary>
        /// Null while operation recording is off, and also when recording is on but the loaded data
        /// had no texts.
        /// </summary>
        [CanBeNull]
        public LocalizedTextsInfo LocalizedTexts
        {
            get => GetProperty(LocalizedTextsProperty);
            set => SetProperty(LocalizedTextsProperty, value);
        }

        /// <summary>
        /// 操作间隔时间
        /// </summary>
        public static readonly PropertyInfo<uint> MinIntervalProperty = RegisterProperty<uint>(c => c.MinInterval);
        public uint MinInterval
        {
            get => GetProperty(MinIntervalProperty);
            set => SetProperty(MinIntervalProperty, value);
        }

        #region ctor

        public SafetySettingsInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        /// <summary>
        /// Returns the same instance so that callers can chain it after resolving the object.
        /// </summary>
        public SafetySettingsInfo Load([NotNull] SafetySettingsData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Checks are bypassed, so IsRecordOperationRule does not run while the loaded values
            // are copied in.
            using (BypassPropertyChecks)
            {
                MinPressTime = data.MinPressTime;
                IsConfirmBeforeOperation = data.IsConfirmBeforeOperation;
                WaitingTime = data.WaitingTime;
                MinInterval = data.MinInterval;
                IsRecordOperation = data.IsRecordOperation;
                // Both conditions must hold; recording on with null texts in the data leaves
                // LocalizedTexts unset rather than creating defaults.
                if (data.IsRecordOperation && data.LocalizedTexts != null)
                {
                    LocalizedTexts = _resolver.Resolve<LocalizedTextsInfo>().Load(data.LocalizedTexts);
                }
            }
            return this;
        }

        #region Business Rule

        /// <summary>
        /// Runs when IsRecordOperation changes and also declares LocalizedTexts as affected, so the
        /// rule's output is written to that property.
        /// </summary>
        private class IsRecordOperationRule : PropertyRule
        {
            public IsRecordOperationRule() : base(IsRecordOperationProperty)
            {
                AffectedProperties.Add(LocalizedTextsProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (SafetySettingsInfo)context.Target;
                if (target.IsRecordOperation)
                {
                    // Example: with recording on and texts T, switching it off stores T and sets
                    // the property to null; switching it back on builds a new info from T's Data.
                    // If texts were never stored, default texts are created.
                    var localizedTextInfo = target._preLocalizedTexts == null
                                          ? LocalizedTextsInfo.InitLocalizedTexts()
                                          : target._resolver.Resolve<LocalizedTextsInfo>().Load(target._preLocalizedTexts.Data);

                    // The result is written through the rule context instead of the property
                    // setter, which sets LocalizedTexts as the rule's output value.
                    target.AddOutValueAndSyncData(context, LocalizedTextsProperty, localizedTextInfo);
                }
                else
                {
                    target._preLocalizedTexts = target.LocalizedTexts;
                    target.AddOutValueAndSyncData(context, LocalizedTextsProperty, null);
                }
            }
        }

        /// <summary>
        /// Survives only in memory; it is the texts that were in place when recording was last
        /// switched off.
        /// </summary>
        private LocalizedTextsInfo _preLocalizedTexts;
        private readonly IDependencyResolver _resolver;

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The rule is added once for the type, next to the base rules.
            BusinessRules.AddRule(new IsRecordOperationRule());
        }

        #endregion
    }
}
