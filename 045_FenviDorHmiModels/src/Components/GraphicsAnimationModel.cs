/*
 * Carries a shape's animation settings between a GraphicsAnimationDto, the model and the rest of
 * the program through the IReadonlyGraphicsAnimation view. Load and Save copy the four settings
 * one to one and convert the direction enum with FromDto and ToDto on the way. ToAnimation builds
 * the same read-only view from AnimationData instead of from a DTO.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsAnimationModel : ModelBaseModel, IReadonlyGraphicsAnimation
    {
        /// <summary>
        /// 是否使用动画
        /// </summary>
        public bool IsUsedAnimation { get; set; }

        /// <summary>
        /// 动画类型
        /// </summary>
        public GraphicsAnimationDirectionType AnimationDirectionType { get; set; }

        /// <summary>
        /// 每次动画应用的图形所占距离的百分比
        /// </summary>
        public int Step { get; set; }

        /// <summary>
        /// 每次动画间隔时间
        /// </summary>
        public int Speed { get; set; }

        [NotNull]
        public static GraphicsAnimationModel Load([NotNull] GraphicsAnimationDto graphicsAnimationDto)
        {
            if (graphicsAnimationDto == null)
            {
                throw new ArgumentNullException("graphicsAnimationDto");
            }

            var model = new GraphicsAnimationModel();
            model.LoadCore(graphicsAnimationDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsAnimationDto graphicsAnimationDto)
        {
            IsUsedAnimation = graphicsAnimationDto.IsUsedAnimation;
            // The DTO's direction value is converted with FromDto here and back with ToDto in
            // Save, so the model only ever holds GraphicsAnimationDirectionType.
            AnimationDirectionType = graphicsAnimationDto.AnimationDirectionType.FromDto();
            Step = graphicsAnimationDto.Step;
            Speed = graphicsAnimationDto.Speed;
        }

        public void Save([NotNull] GraphicsAnimationDto graphicsAnimationDto)
        {
            if (graphicsAnimationDto == null)
            {
                throw new ArgumentNullException("graphicsAnimationDto");
            }

            graphicsAnimationDto.IsUsedAnimation = IsUsedAnimation;
            graphicsAnimationDto.AnimationDirectionType = AnimationDirectionType.ToDto();
            graphicsAnimationDto.Step = Step;
            graphicsAnimationDto.Speed = Speed;
        }

        public static IReadonlyGraphicsAnimation ToAnimation(Models.Components.Parts.Animation.AnimationData animationData)
        {
            // Usage settings are copied only when animation is on. With UseAnimation false, the
            // result keeps Speed and Step at 0 and the direction at its enum default, whatever
            // Usage holds.
            var model = new GraphicsAnimationModel {IsUsedAnimation = animationData.UseAnimation};
            if (model.IsUsedAnimation)
            {
                model.Speed = animationData.Usage.Speed;
                model.Step = animationData.Usage.Step;
                // Unlike LoadCore, there is no FromDto here, because Usage already holds the
                // model's own direction type.
                model.AnimationDirectionType = animationData.Usage.AnimationDirectionType;
            }
            return model;
        }
    }
}
