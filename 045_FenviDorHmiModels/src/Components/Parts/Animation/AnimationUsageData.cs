/*
 * Holds an animation's direction, step and speed as CSLA managed properties and converts them to
 * and from AnimationUsageDto. Reads and writes go through GetProperty and SetProperty against the
 * registered PropertyInfo fields.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Animation;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Animation
{
    [Serializable]
    public class AnimationUsageData : ReversableBusinessBase<AnimationUsageData>
    {
        public static readonly PropertyInfo<GraphicsAnimationDirectionType> AnimationDirectionTypeProperty =
            RegisterProperty<GraphicsAnimationDirectionType>(c => c.AnimationDirectionType);

        public GraphicsAnimationDirectionType AnimationDirectionType
        {
            get { return GetProperty(AnimationDirectionTypeProperty); }
            set { SetProperty(AnimationDirectionTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> StepProperty = RegisterProperty<int>(c => c.Step);

        public int Step
        {
            get { return GetProperty(StepProperty); }
            set { SetProperty(StepProperty, value); }
        }

        public static readonly PropertyInfo<int> SpeedProperty = RegisterProperty<int>(c => c.Speed);

        public int Speed
        {
            get { return GetProperty(SpeedProperty); }
            set { SetProperty(SpeedProperty, value); }
        }

        /// <summary>
        /// A new instance starts with Speed and Step at 10 and the direction at its enum default.
        /// These values are set through SetProperty with its checks active, unlike in the DTO
        /// constructor.
        /// </summary>
        public AnimationUsageData()
        {
            Speed = 10;
            Step = 10;
        }

        public AnimationUsageData([NotNull] AnimationUsageDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // BypassPropertyChecks lets the DTO values be copied in without CSLA authorization and
            // rule checks running on each set.
            using (BypassPropertyChecks)
            {
                AnimationDirectionType = dto.AnimationDirectionType.FromDto();
                Step = dto.Step;
                Speed = dto.Speed;
            }
        }

        /// <summary>
        /// Creates a new DTO from the current values on each call; only direction, step and speed
        /// are written.
        /// </summary>
        [NotNull]
        public AnimationUsageDto SaveTo()
        {
            return new AnimationUsageDto
            {
                AnimationDirectionType = AnimationDirectionType.ToDto(),
                Step = Step,
                Speed = Speed
            };
        }
    }
}
