/*
 * Hosts the animation section as a conductor with at most one active child. When UseAnimation is
 * on, that child is a details screen bound to the model's Usage; when it is off, there is none.
 * The choice is made once at initialization and again each time the model reports a UseAnimation
 * change.
 */
using System;
using System.ComponentModel;

using Caliburn.Micro;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Animation {
    /// <summary>
    /// 动画
    /// </summary>
    public class AnimationViewModel : ConductorWithModel<object, AnimationInfo>, IModelHost{

        #region 构造及初始化

        private readonly IDependencyResolver _resolver;

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="stringParser"/> is null.</exception>
        public AnimationViewModel([NotNull] IDependencyResolver resolver, [NotNull] IStringParser stringParser) {
            if (resolver == null) {
                throw new ArgumentNullException(nameof(resolver));
            }

            if (stringParser == null) {
                throw new ArgumentNullException(nameof(stringParser));
            }

            _resolver = resolver;
        }

        /// <inheritdoc />
        protected override void OnInitialize() {
            base.OnInitialize();
            OnUseAnimationChanged();
        }

        #endregion

        /// <inheritdoc />
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == AnimationInfo.UseAnimationProperty.Name) {
                OnUseAnimationChanged();
            }
        }

        /// <summary>
        /// 更新是否使用动画
        /// </summary>
        private void OnUseAnimationChanged() {
            // A new details screen is resolved on every switch-on and bound to the model's current
            // Usage. UseAnimationRule fills that Usage when animation is turned on.
            if (Model.UseAnimation) {
                var animationUsage = _resolver.Resolve<AnimationUsageViewModel>();
                animationUsage.Model = Model.Usage;
                ActivateItem(animationUsage);
            }
            else {
                // Activating null leaves no child shown while animation is off.
                ActivateItem(null);
            }
        }

        /// <summary>
        /// Exposes the same model through IModelHost as an untyped object.
        /// </summary>
        object IModelHost.Model => Model;
    }
}
