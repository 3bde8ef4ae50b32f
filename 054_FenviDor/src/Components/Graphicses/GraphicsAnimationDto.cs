/*
 * Holds the serializable animation settings of a graphic: whether animation is on, its direction,
 * its step and its speed. Default() gives a starting preset, and ToAnimationDto() turns these flat
 * settings into the AnimationDto shape, which keeps the on/off flag apart from the motion
 * parameters. Members whose value equals their type's default, such as a false flag or a zero
 * step, are left out of the serialized output because every member sets EmitDefaultValue to false.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Animation;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 动画信息。
    /// </summary>
    [DataContract(Name = "GraphicsAnimation", Namespace = DataContractConstants.Namespace)]
    public class GraphicsAnimationDto
    {
        /// <summary>
        /// 是否启用动画。
        /// </summary>
        [DataMember(Name = "IsUsedAnimation", EmitDefaultValue = false)]
        public bool IsUsedAnimation { get; set; }

        /// <summary>
        /// 动画运动方向。
        /// </summary>
        [DataMember(Name = "AnimationDirectionType", EmitDefaultValue = false)]
        public GraphicsAnimationDirectionTypeDto AnimationDirectionType { get; set; }

        /// <summary>
        /// 运动步长。
        /// </summary>
        [DataMember(Name = "Step", EmitDefaultValue = false)]
        public int Step { get; set; } = 0;

        /// <summary>
        /// 运行速度。
        /// </summary>
        [DataMember(Name = "Speed", EmitDefaultValue = false)]
        public int Speed { get; set; } = 0;

        /// <summary>
        /// 转换一个默认设置。
        /// </summary>
        [NotNull]
        public static GraphicsAnimationDto Default()
        {
            // Each call builds a new preset of right-to-left motion with Step 10 and Speed 10.
            // IsUsedAnimation stays false, so the preset has its motion configured but is not
            // switched on.
            return new GraphicsAnimationDto
            {
                AnimationDirectionType = GraphicsAnimationDirectionTypeDto.RightToLeft,
                Step = 10,
                Speed = 10
            };
        }

        /// <summary>
        /// 转换为动画信息。
        /// </summary>
        public AnimationDto ToAnimationDto()
        {
            // IsUsedAnimation becomes UseAnimation on the outer object, while direction, step and
            // speed go into a new AnimationUsageDto. For the Default() preset this gives
            // UseAnimation false with Step 10 and Speed 10.
            return new AnimationDto
            {
                UseAnimation = IsUsedAnimation,
                Usage = new AnimationUsageDto
                        {
                            AnimationDirectionType = AnimationDirectionType,
                            Step = Step,
                            Speed = Speed
                        }
            };
        }

    }
}
