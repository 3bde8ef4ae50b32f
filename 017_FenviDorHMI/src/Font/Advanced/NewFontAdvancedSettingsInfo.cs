/*
 * Holds advanced font settings: horizontal scaling flag and percentage, line and word spacing, and
 * an optional child shadow-settings object. Load copies values from a data object with property
 * checks bypassed and builds the shadow only when UseShadow is set. Afterwards a rule on UseShadow
 * keeps Shadow in step. Turning it off sets the current shadow aside and clears Shadow. Turning it
 * on brings back the set-aside object, or a freshly loaded default one.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Font.Shadow;
using FenviDor.Hmi.Models.Font;
using FenviDor.Model;

namespace FenviDor.Hmi.Font.Advanced
{
    public class NewFontAdvancedSettingsInfo : DataModelBase<NewFontAdvancedSettingsInfo, NewFontAdvancedSettingsData>,INewFontAdvancedSettingsInfo
    {
        private readonly IDependencyResolver _resolver;
        public static readonly PropertyInfo<bool> UseHorizontalScalingProperty = RegisterProperty<bool>(c => c.UseHorizontalScaling);
        public bool UseHorizontalScaling
        {
            get { return GetProperty(UseHorizontalScalingProperty); }
            set { SetProperty(UseHorizontalScalingProperty, value); }
        }

        public static readonly PropertyInfo<int> HorizontalScalingProperty = RegisterProperty<int>(c=>c.HorizontalScaling);
        public int HorizontalScaling
        {
            get { return GetProperty(HorizontalScalingProperty); }
            set { SetProperty(HorizontalScalingProperty, value); }
        }

        public static readonly PropertyInfo<int> LineSpaceProperty = RegisterProperty<int>(c=>c.LineSpace);
        public int LineSpace
        {
            get { return GetProperty(LineSpaceProperty); }
            set { SetProperty(LineSpaceProperty, value); }
        }

        public static readonly PropertyInfo<int> WordSpaceProperty = RegisterProperty<int>(c=>c.WordSpace);
        public int WordSpace
        {
            get { return GetProperty(WordSpaceProperty); }
            set { SetProperty(WordSpaceProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseShadowProperty = RegisterProperty<bool>(c=>c.UseShadow);
        public bool UseShadow
        {
            get { return GetProperty(UseShadowProperty); }
            set { SetProperty(UseShadowProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the shadow object belongs to this model. Once the
        /// rule has run, Shadow is null while UseShadow is off.
        /// </summary>
        public static readonly PropertyInfo<NewFontShadowSettingsInfo> ShadowProperty = RegisterProperty<NewFontShadowSettingsInfo>(c => c.Shadow, RelationshipTypes.Child);
        public NewFontShadowSettingsInfo Shadow
        {
            get { return GetProperty(ShadowProperty); }
            set { SetProperty(ShadowProperty, value); }
        }

        /// <summary>
        /// The interface view exposes the same Shadow object, but its setter ignores the value, so
        /// replacing the shadow has to go through the class property.
        /// </summary>
        INewFontShadowSettingsInfo INewFontAdvancedSettingsInfo.Shadow { get => this.Shadow; set { } }

        public NewFontAdvancedSettingsInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }
            _resolver = resolver;
        }

        [NotNull]
        public NewFontAdvancedSettingsInfo Load([NotNull] NewFontAdvancedSettingsData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;
            // Checks are bypassed so that setting UseShadow here does not fire UseShadowRule,
            // which would otherwise build or clear Shadow a second time.
            using (BypassPropertyChecks)
            {
                UseHorizontalScaling = data.UseHorizontalScaling;
                HorizontalScaling = data.HorizontalScaling;
                LineSpace = data.LineSpace;
                WordSpace = data.WordSpace;
                UseShadow = data.UseShadow;
                // When the loaded data has UseShadow off, Shadow and the set-aside copy stay
                // unset, so a later switch-on creates a default shadow.
                if (UseShadow)
                {
                    Shadow = _resolver.Resolve<NewFontShadowSettingsInfo>().Load(data.Shadow);
                    _preShadow = Shadow;
                }
            }
            return this;
        }

        /// <summary>
        /// The last shadow object seen, kept so that toggling UseShadow off and on restores the
        /// same instance together with its edits.
        /// </summary>
        private NewFontShadowSettingsInfo _preShadow;
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new UseShadowRule());
        }


        class UseShadowRule : PropertyRule
        {
            public UseShadowRule() : base(UseShadowProperty)
            {
                // The rule runs only when UseShadow itself changes. It does not run during a full
                // rule check or when another rule names UseShadow as affected.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(ShadowProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (NewFontAdvancedSettingsInfo)context.Target;
                if (target.UseShadow)
                {
                    // Example: data loaded with UseShadow false leaves the set-aside copy null, so
                    // switching on builds a shadow from new NewFontShadowSettingsData. Switching
                    // off sets that object aside, and switching on again returns the same object.
                    target.AddOutValueAndSyncData(context, ShadowProperty, target._preShadow ?? target._resolver.Resolve<NewFontShadowSettingsInfo>().Load(new NewFontShadowSettingsData()));
                }
                else
                {
                    target._preShadow = target.Shadow;
                    target.AddOutValueAndSyncData(context, ShadowProperty, null);
                }
            }
        }
    }
}
