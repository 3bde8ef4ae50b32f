/*
 * Represents a slider component as a model loaded from, and saved to, a SliderInfoDto. It holds
 * four optional parts: standard data, display settings with conditions, control settings and a
 * drawing position. Each part is mapped by its own model class, and the shared component fields
 * are passed to the base class after them. Load returns a new model or throws on a null DTO, while
 * Save fills a caller-supplied DTO and returns that same instance. The component's Position is
 * read from the display settings, not from the separately stored GraphicsPosition.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components.Parts;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    /// 滑块绘图数据
    /// </summary>
    [Serializable]
    public class SliderModel : ComponentBaseModel
    {
        /// <summary>
        /// 获取元件类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get
            {
                return GraphicTypes.Slider;
            }
        }

        /// <summary>
        /// Reading Position needs DisplaySettingInfo to be set; when it is null this getter throws
        /// a NullReferenceException. GraphicsPosition plays no part in it.
        /// </summary>
        public override IGraphicPosition Position
        {
            get
            {
                return this.DisplaySettingInfo.Position;
            }
        }

        /// <summary>
        /// 标准信息
        /// </summary>
        public SliderNormalModel NormalInfo { get; set; }

        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettingInfo { get; set; }

        /// <summary>
        /// 控制信息
        /// </summary>
        public ControlSettingsPropertyModel ControlSettingInfo { get; set; }

        /// <summary>
        /// 绘图位置
        /// </summary>
        public GraphicsPositionModel GraphicsPosition { get; set; }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="sliderInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static SliderModel Load(SliderInfoDto sliderInfoDto)
        {
            // Rejecting a null DTO here lets LoadCore dereference it freely.
            if (sliderInfoDto == null)
            {
                throw new ArgumentNullException("sliderInfoDto");
            }

            SliderModel model = new SliderModel();
            model.LoadCore(sliderInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="sliderInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(SliderInfoDto sliderInfoDto)
        {
            // Each part is loaded only if the DTO supplies it; absent parts stay null in the
            // model.
            if (sliderInfoDto.NormalInfo != null)
            {
                this.NormalInfo = SliderNormalModel.Load(sliderInfoDto.NormalInfo);
            }

            if (sliderInfoDto.DisplaySettingInfo != null)
            {
                // The display-settings loader is called with false as its second argument; Save
                // passes no such value back.
                this.DisplaySettingInfo = DisplaySettingsWithConditionModel.Load(sliderInfoDto.DisplaySettingInfo, false);
            }

            if (sliderInfoDto.ControlSettingInfo != null)
            {
                this.ControlSettingInfo = ControlSettingsPropertyModel.Load(sliderInfoDto.ControlSettingInfo);
            }

            if (sliderInfoDto.GraphicsPosition != null)
            {
                this.GraphicsPosition = GraphicsPositionModel.Load(sliderInfoDto.GraphicsPosition);
            }

            // Base component fields are loaded last, after the slider-specific parts.
            base.LoadCore(sliderInfoDto);
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="sliderInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 保存DTO对象
        /// </returns>
        public SliderInfoDto Save(SliderInfoDto sliderInfoDto)
        {
            if (sliderInfoDto == null)
            {
                throw new ArgumentNullException("sliderInfoDto");
            }
            // Each part follows the same rule. It is skipped when the model part is null, leaving
            // the DTO part as it was; otherwise it is written into the existing nested DTO or into
            // a new one created for it.
            if (this.NormalInfo != null)
            {
                if (sliderInfoDto.NormalInfo == null)
                {
                    sliderInfoDto.NormalInfo = new SliderNormalInfoDto();
                }

                this.NormalInfo.Save(sliderInfoDto.NormalInfo);
            }

            if (this.DisplaySettingInfo != null)
            {
                if (sliderInfoDto.DisplaySettingInfo == null)
                {
                    sliderInfoDto.DisplaySettingInfo = new DisplaySettingsWithConditionInfoDto();
                }

                this.DisplaySettingInfo.Save(sliderInfoDto.DisplaySettingInfo);
            }

            if (this.ControlSettingInfo != null)
            {
                if (sliderInfoDto.ControlSettingInfo == null)
                {
                    sliderInfoDto.ControlSettingInfo = new ControlSettingsPropertyInfoDto();
                }

                this.ControlSettingInfo.Save(sliderInfoDto.ControlSettingInfo);
            }

            if (this.GraphicsPosition != null)
            {
                if (sliderInfoDto.GraphicsPosition == null)
                {
                    sliderInfoDto.GraphicsPosition = new GraphicsPositionDto();
                }

                this.GraphicsPosition.Save(sliderInfoDto.GraphicsPosition);
            }

            // The base class writes the common fields after the parts, and the filled DTO is
            // returned so the call can be used as an expression.
            base.Save(sliderInfoDto);
            return sliderInfoDto;
        }
    }
}
