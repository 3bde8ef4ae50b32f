/*
 * Lets a component turn animation on or off and keeps its animation details in step with that
 * choice. Load copies an AnimationData record in, and only fills Usage when animation is on.
 * Setting UseAnimation afterwards runs UseAnimationRule. That rule swaps Usage between null and a
 * usage object. The object it brings back is either the remembered one or a freshly resolved
 * default.
 */
using System;

using Csla;
using Csla.Rules;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Animation {
    /// <summary>
    /// 动画信息
    /// </summary>
    public class AnimationInfo : DataModelBase<AnimationInfo, AnimationData> {

        #region 构造及初始化

        /// <summary>
        /// Resolves new AnimationUsageInfo objects, both when loading usage data and when animation
        /// is switched on with nothing remembered to restore.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Remembers the last Usage so that switching animation off and on again gives back the
        /// same object. For example, turning animation off stores Usage here and sets Usage to
        /// null. Turning it on again puts this object back with its earlier step and speed.
        /// </summary>
        private AnimationUsageInfo _preUsage;

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is null.</exception>
        public AnimationInfo([NotNull] IDependencyResolver resolver) {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region 属性映射

        /// <summary>
        /// 使用动画
        /// </summary>
        public static readonly PropertyInfo<bool> UseAnimationProperty = RegisterProperty<bool>(c => c.UseAnimation);

        /// <summary>
        /// 使用动画
        /// </summary>
        public bool UseAnimation {
            get => GetProperty<bool>(UseAnimationProperty);
            set => SetProperty(UseAnimationProperty, value);
        }

        /// <summary>
        /// 动画详情
        /// </summary>
        public static readonly PropertyInfo<AnimationUsageInfo> UsageProperty = RegisterProperty<AnimationUsageInfo>(c => c.Usage, RelationshipTypes.Child);

        /// <summary>
        /// 动画详情
        /// </summary>
        public AnimationUsageInfo Usage {
            get => GetProperty(UsageProperty);
            set => SetProperty(UsageProperty, value);
        }

        /// <summary>
        /// 使用动画
        /// </summary>
        private class UseAnimationRule : PropertyRule {
            public UseAnimationRule() : base(UseAnimationProperty) {
                // With both flags off, the rule fires only when UseAnimation itself is set. It
                // does not run during CheckRules or as a cascade from another property's rules.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(UsageProperty);
            }

            /// <inheritdoc />
            protected override void Execute(RuleContext context) {
                var target = (AnimationInfo) context.Target;
                if (!target.UseAnimation) {
                    target._preUsage = target.Usage;
                    target.AddOutValueAndSyncData(context, UsageProperty, null);
                } else {
                    target.AddOutValueAndSyncData(context, UsageProperty,
                        target._preUsage ?? target._resolver.Resolve<AnimationUsageInfo>().Load(new AnimationUsageData()));
                }
            }
        }

        #endregion

        /// <inheritdoc />
        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            BusinessRules.AddRule(new UseAnimationRule());
        }

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
        [NotNull]
        public AnimationInfo Load([NotNull] AnimationData data) {
            if (data == null) {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;
            // Property checks are bypassed so UseAnimationRule does not fire while loading. Usage
            // is set only when animation is on, so loading with it off leaves _preUsage null. A
            // later switch-on then starts from a new default.
            using (BypassPropertyChecks) {
                UseAnimation = data.UseAnimation;
                if (UseAnimation) {
                    Usage = _resolver.Resolve<AnimationUsageInfo>().Load(data.Usage);
                    _preUsage = Usage;
                }
            }
            return this;
        }
    }
}
