/*
 * Holds the editable settings of one animation: movement direction, step and speed. These sit on
 * top of an AnimationUsageData record. Load stores the record as Data and copies its three values
 * into the matching properties. It returns the same instance, so a caller such as AnimationInfo
 * can resolve, load and assign in one expression.
 */
using System;

using Csla;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Animation {

    /// <summary>
    /// 动画详情信息
    /// </summary>
    public class AnimationUsageInfo : DataModelBase<AnimationUsageInfo, AnimationUsageData> {

        #region 构造及初始化

        private readonly IDependencyResolver _resolver;

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is null.</exception>
        public AnimationUsageInfo([NotNull] IDependencyResolver resolver) {

            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region 属性映射

        /// <summary>
        /// 运动方式
        /// </summary>
        public static readonly PropertyInfo<GraphicsAnimationDirectionType> AnimationDirectionTypeProperty = RegisterProperty<GraphicsAnimationDirectionType>(c => c.AnimationDirectionType);

        /// <summary>
        /// 运动方式
        /// </summary>
        public GraphicsAnimationDirectionType AnimationDirectionType {
            get => GetProperty(AnimationDirectionTypeProperty);
            set => SetProperty(AnimationDirectionTypeProperty, value);
        }

        /// <summary>
        /// 动画步长
        /// </summary>
        public static readonly PropertyInfo<int> StepProperty = RegisterProperty<int>(c => c.Step);

        /// <summary>
        /// 动画步长
        /// </summary>
        public int Step {
            get => GetProperty(StepProperty);
            set => SetProperty(StepProperty, value);
        }

        /// <summary>
        /// 动画频率
        /// </summary>
        public static readonly PropertyInfo<int> SpeedProperty = RegisterProperty<int>(c => c.Speed);

        /// <summary>
        /// 动画频率
        /// </summary>
        public int Speed {
            get => GetProperty(SpeedProperty);
            set => SetProperty(SpeedProperty, value);
        }

        #endregion

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
        [NotNull]
        public AnimationUsageInfo Load([NotNull] AnimationUsageData data) {
            // A null record is rejected before Data is replaced, so a failed Load leaves the
            // object as it was.
            if (data == null) {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;
            // Bypassing property checks copies the record's values without running business rules
            // on each assignment.
            using (BypassPropertyChecks) {
                AnimationDirectionType = data.AnimationDirectionType;
                Step = data.Step;
                Speed = data.Speed;
            }
            return this;
        }
    }
}
