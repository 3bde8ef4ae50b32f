/*
 * Animation settings for a graphic, kept as a CSLA child object: an on/off switch, a direction, a
 * step and a speed. New instances get fixed defaults, and fetch loads all four values from a
 * GraphicsAnimationDto with checks bypassed. Save copies them back, converting the direction
 * between the model and DTO enum forms with FromDto and ToDto.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Model;
using FenviDor.Hmi.Components;
using Csla;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    /// <summary> GraphicsAnimation。</summary>
    [Serializable]
    public class GraphicsAnimation : XmlModelBase<GraphicsAnimation>, IEditableGraphicsAnimation
    {
        /// <summary>IsUsedAnimation。</summary>
        public static readonly PropertyInfo<bool> IsUsedAnimationProperty = RegisterProperty<bool>(c => c.IsUsedAnimation);

        /// <summary> IsUsedAnimation。</summary>
        public bool IsUsedAnimation
        {
            get { return GetProperty(IsUsedAnimationProperty); }
            set { SetProperty(IsUsedAnimationProperty, value); }
        }

        /// <summary> 动画展示方向。</summary>
        public static readonly PropertyInfo<GraphicsAnimationDirectionType> AnimationDirectionTypeProperty = RegisterProperty<GraphicsAnimationDirectionType>(c => c.AnimationDirectionType);

        /// <summary> 动画展示方向。</summary>
        public GraphicsAnimationDirectionType AnimationDirectionType
        {
            get { return GetProperty(AnimationDirectionTypeProperty); }
            set { SetProperty(AnimationDirectionTypeProperty, value); }
        }

        /// <summary> 步长。</summary>
        public static readonly PropertyInfo<int> StepProperty = RegisterProperty<int>(c => c.Step);

        /// <summary> 步长。</summary>
        public int Step
        {
            get { return GetProperty(StepProperty); }
            set { SetProperty(StepProperty, value); }
        }

        /// <summary> 速度。</summary>
        public static readonly PropertyInfo<int> SpeedProperty = RegisterProperty<int>(c => c.Speed);

        /// <summary> 速度。</summary>
        public int Speed
        {
            get { return GetProperty(SpeedProperty); }
            set { SetProperty(SpeedProperty, value); }
        }

        #region DTO 交互

        /// <summary>
        /// Private, so instances come only from CreateAsChild and FetchAsChild through the data
        /// portal.
        /// </summary>
        private GraphicsAnimation() { }

        public static GraphicsAnimation CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsAnimation>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Defaults for a new animation are right to left, step 10 and speed 10.
                // IsUsedAnimation is not set, so it starts false and the animation stays off until
                // it is enabled.
                AnimationDirectionType = GraphicsAnimationDirectionType.RightToLeft;
                Step = 10;
                Speed = 10;
            }

            base.Child_Create();
        }

        public static GraphicsAnimation FetchAsChild(GraphicsAnimationDto graphicsAnimationDto)
        {
            return DataPortal.FetchChild<GraphicsAnimation>(graphicsAnimationDto);
        }

        /// <summary>
        /// The data portal calls this from FetchAsChild. A null DTO throws before any field is
        /// touched, and values load with checks bypassed so no rules run.
        /// </summary>
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(GraphicsAnimationDto graphicsAnimationDto)
        {
            if (graphicsAnimationDto == null) { throw new ArgumentNullException("graphicsAnimationDto"); }

            using (BypassPropertyChecks)
            {
                IsUsedAnimation = graphicsAnimationDto.IsUsedAnimation;
                // The DTO carries its own direction type, converted here with FromDto; Save
                // reverses it with ToDto.
                AnimationDirectionType = graphicsAnimationDto.AnimationDirectionType.FromDto();
                Step = graphicsAnimationDto.Step;
                Speed = graphicsAnimationDto.Speed;
            }
        }

        public void Save(GraphicsAnimationDto graphicsAnimationDto)
        {
            if (graphicsAnimationDto == null) { throw new ArgumentNullException("graphicsAnimationDto"); }

            // Writes all four values into the caller's DTO without checking their ranges.
            graphicsAnimationDto.IsUsedAnimation = IsUsedAnimation;
            graphicsAnimationDto.AnimationDirectionType = AnimationDirectionType.ToDto();
            graphicsAnimationDto.Step = Step;
            graphicsAnimationDto.Speed = Speed;
        }

        #endregion DTO 交互
    }
}
