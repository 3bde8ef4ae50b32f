/*
 * A CSLA business object that records whether a part is animated and, if so, holds its animation
 * usage settings. It converts to and from AnimationDto. The dto constructor and SaveTo both treat
 * Usage as meaningful only while UseAnimation is true.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Animation;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.Animation
{
    [Serializable]
    public class AnimationData : ReversableBusinessBase<AnimationData>
    {
        public bool UseAnimation
        {
            get { return GetProperty(UseAnimationProperty); }
            set { SetProperty(UseAnimationProperty, value); }
        }
        public static readonly PropertyInfo<bool> UseAnimationProperty = RegisterProperty<bool>(c => c.UseAnimation);

        public AnimationUsageData Usage
        {
            get { return GetProperty(UsageProperty); }
            set { SetProperty(UsageProperty, value); }
        }
        /// <summary>
        /// Usage is registered as a child relationship, so CSLA treats the usage object as part of
        /// this object rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<AnimationUsageData> UsageProperty = RegisterProperty<AnimationUsageData>(c => c.Usage, RelationshipTypes.Child);

        public AnimationData()
        {

        }

        public AnimationData([NotNull] AnimationDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // The assignments run inside BypassPropertyChecks, so the dto values are set without
            // CSLA rule and authorization checks. When dto.UseAnimation is false, Usage stays null
            // even if the dto carries usage data.
            using (BypassPropertyChecks)
            {
                UseAnimation = dto.UseAnimation;

                if (dto.UseAnimation)
                {
                    Usage = new AnimationUsageData(dto.Usage);
                }
            }
        }

        [NotNull]
        public AnimationDto SaveTo()
        {
            var result = new AnimationDto
                {
                    UseAnimation = UseAnimation
                };

            // Usage is written only when animation is on. An unset Usage is written with the
            // defaults, as the editor does when animation is turned on, so the record loads again.
            if (UseAnimation)
            {
                result.Usage = (Usage ?? new AnimationUsageData()).SaveTo();
            }

            return result;
        }
    }

}
