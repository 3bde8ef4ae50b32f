/*
 * Builds the render result for a static text component. The extension method casts the model to
 * StaticTextModel and assembles three parts from its NormalInfo and the BuildContext services:
 * size-limited layout data, value bindings and optional animation settings. Any exception raised
 * while building these parts is rethrown as a LocationException that points at the component's
 * location frame and the static text normal tab.
 */
using System;
using System.Windows;
using BindingSourceModels;
using BuildContextModels;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using LocationErrors;
using StyleBindingModels;

namespace ComponentRendering
{
    internal static class ComponentRenderer
    {
        //静态文本渲染结果
        public static RenderResult CreateRenderResult(this object model, object context, Vector offset = default(Vector))
        {
            // The cast sits outside the try, so a model of the wrong type throws its cast
            // exception unwrapped.
            var staticTextModel = (StaticTextModel)model;
            try
            {
                return new RenderResult()
                {
                    RenderData = CreateComponentData(staticTextModel, (BuildContext)context, offset),
                    Bindings = ValueBinder.Bind(staticTextModel.NormalInfo, staticTextModel, context),
                    Animation = CreateAnimationSettings(staticTextModel.NormalInfo.Animation)
                };
            }
            catch (Exception)
            {
                var exception = new LocationException();
                // The same model is read as a ComponentBaseModel, which supplies the location
                // frame the error should point at.
                exception.SetComponentLocation(((ComponentBaseModel)model).GetLocationFrame());
                exception.SetTabLocation(StaticTextLocationTable.NormalFrame);
                throw exception;
            }
        }

        //静态文本组件数据
        static ComponentRenderData CreateComponentData(StaticTextModel model, BuildContext context, Vector offset)
        {
            var normalInfo = model.NormalInfo;
            var services = context.Services;
            // The size limits depend on the text, language config and text library, and their min
            // and max values bound the render info built from the position and offset.
            IComponentSizeLimt limitation = ComponentSizeLimtFactory.CreateForStaticText(normalInfo, services.LanguageConfig, services.TextLibrary);
            return new ComponentRenderData()
            {
                RenderInfo = ComponentFactory.CreateRenderInfo(normalInfo.Position, limitation.MinWidth, limitation.MaxWidth, limitation.MinHeight, limitation.MaxHeight, offset),
                Options = new ComponentOptions(),
                Rotation = RotationHelper.ConvertRotation(normalInfo.Rotate),
                Layout = ColumnQueryExecutor.ComputeLayout(model.DisplaySettingInfo, services.FontSettings, services.StyleSettings, services.BorderSettings, services.ShadowSettings)
            };
        }

        //动画设置，未启用动画时返回null
        static AnimationSettings CreateAnimationSettings(GraphicsAnimationModel animation)
        {
            AnimationSettings settings = null;
            // When animation is unused, the result carries a null Animation.
            if (!animation.IsUsedAnimation)
            {
                return settings;
            }
            settings = new AnimationSettings();
            var direction = animation.AnimationDirectionType;
            switch (direction)
            {
                case GraphicsAnimationDirectionType.None:
                    // The flags use bit 0 for horizontal and bit 1 for vertical, so both
                    // directions give 1|2 = 3 and None adds no bit.
                    settings.DirectionFlags |= 0u;
                    break;
                case GraphicsAnimationDirectionType.Horizontal:
                    settings.DirectionFlags |= 1u;
                    break;
                case GraphicsAnimationDirectionType.Vertical:
                    settings.DirectionFlags |= 2u;
                    break;
                case GraphicsAnimationDirectionType.HorizontalAndVertical:
                    settings.DirectionFlags |= 3u;
                    break;
                default:
                    // Any direction value outside the four handled cases throws.
                    throw new InvalidOperationException("动画方向异常:" + direction.ToString());
            }
            settings.Step = (uint)animation.Step;
            settings.Speed = (uint)animation.Speed;
            return settings;
        }
    }
}
