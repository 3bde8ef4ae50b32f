/*
 * Converts a media player graphic element between its model and its transfer object. Load rejects
 * a null DTO and fills a new instance through the private LoadCore. LoadCore loads five nested
 * parts (file source settings, playback logic, graphic properties, operation settings and display
 * settings), each through its own model's Load, and then hands the DTO to the base class. Save
 * walks the same five parts in the same order, writing into existing or newly created nested DTOs.
 * It then calls the base Save and returns the DTO it was given.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Models.Components.Parts.VideoMediaPart
{
    /// <summary>
    ///     多媒体播放器
    /// </summary>
    [Serializable]
    public class MediaPlayerModel : ComponentBaseModel
    {
        #region 属性

        /// <summary>
        ///     图元类型
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.MediaPlayer;

        /// <summary>
        ///     图元坐标
        /// </summary>
        public override IGraphicPosition Position => DisplaySettings.Position;

        /// <summary>
        ///     媒体播放逻辑
        /// </summary>
        public MediaPlayerCommonModel CommonInfo { get; set; }

        /// <summary>
        ///     播放逻辑
        /// </summary>
        public PlayControlModel PlayControl { get; set; }

        /// <summary>
        ///     图元属性
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        ///     操作属性
        /// </summary>
        public ControlSettingsPropertyModel ControlSettingsProperty { get; set; }

        /// <summary>
        ///     显示设置
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #endregion

        #region 加载保存

        /// <summary>
        ///     创建新的实例
        /// </summary>
        public MediaPlayerModel()
        {
        }

        /// <summary>
        ///     将传输对象加载到当前实例中
        /// </summary>
        /// <param name="mediaPlayerInfoDto">Dto实例</param>
        private void LoadCore(MediaPlayerInfoDto mediaPlayerInfoDto)
        {
            // Each part is loaded only when the DTO has it. Missing parts leave the property null
            // on the fresh instance. The Position getter reads DisplaySettings.Position, so it
            // needs the DisplaySettings part to have been present.
            if (mediaPlayerInfoDto.CommonInfo != null)
            {
                CommonInfo = MediaPlayerCommonModel.Load(mediaPlayerInfoDto.CommonInfo);
            }
            if (mediaPlayerInfoDto.PlayControl != null)
            {
                PlayControl = PlayControlModel.Load(mediaPlayerInfoDto.PlayControl);
            }
            if (mediaPlayerInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(mediaPlayerInfoDto.GraphProperty);
            }
            if (mediaPlayerInfoDto.ControlSettingsProperty != null)
            {
                ControlSettingsProperty = ControlSettingsPropertyModel.Load(mediaPlayerInfoDto.ControlSettingsProperty);
            }
            if (mediaPlayerInfoDto.DisplaySettings != null)
            {
                // The false flag is passed unchanged to the display settings loader, the same as
                // in the camera element.
                DisplaySettings = DisplaySettingsWithConditionModel.Load(mediaPlayerInfoDto.DisplaySettings, false);
            }

            // Base fields are loaded after the media-player-specific parts.
            base.LoadCore(mediaPlayerInfoDto);
        }

        /// <summary>
        /// 将当前实例的属性途盖到传输对象中
        /// </summary>
        /// <param name="mediaPlayerInfoDto">Dto实例</param>
        /// <exception cref="ArgumentNullException">mediaPlayerInfoDto is null.</exception>
        public new MediaPlayerInfoDto Save(MediaPlayerInfoDto mediaPlayerInfoDto)
        {
            // A null DTO throws before any part is written.
            if (mediaPlayerInfoDto == null)
            {
                throw new ArgumentNullException(nameof(mediaPlayerInfoDto));
            }

            // Each nested DTO is created only when absent and is otherwise reused. A null model
            // part leaves the DTO's existing part untouched. For example, saving a model whose
            // PlayControl is null over a DTO that already has a PlayControl keeps the old playback
            // settings in the DTO.
            if (CommonInfo != null)
            {
                if (mediaPlayerInfoDto.CommonInfo == null)
                {
                    mediaPlayerInfoDto.CommonInfo = new MediaPlayerCommonInfoDto();
                }
                CommonInfo.Save(mediaPlayerInfoDto.CommonInfo);
            }
            if (PlayControl != null)
            {
                if (mediaPlayerInfoDto.PlayControl == null)
                {
                    mediaPlayerInfoDto.PlayControl = new PlayControlInfoDto();
                }
                PlayControl.Save(mediaPlayerInfoDto.PlayControl);
            }
            if (GraphProperty != null)
            {
                if (mediaPlayerInfoDto.GraphProperty == null)
                {
                    mediaPlayerInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(mediaPlayerInfoDto.GraphProperty);
            }
            if (ControlSettingsProperty != null)
            {
                if (mediaPlayerInfoDto.ControlSettingsProperty == null)
                {
                    mediaPlayerInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
                }
                ControlSettingsProperty.Save(mediaPlayerInfoDto.ControlSettingsProperty);
            }
            if (DisplaySettings != null)
            {
                if (mediaPlayerInfoDto.DisplaySettings == null)
                {
                    mediaPlayerInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(mediaPlayerInfoDto.DisplaySettings);
            }

            // The base class writes its shared fields last, into the same DTO.
            base.Save(mediaPlayerInfoDto);
            
            // The return value is the same instance that was passed in. Save is declared with new,
            // so it hides the base member, and a call made through a base-typed reference does not
            // reach this method.
            return mediaPlayerInfoDto;
        }

        /// <summary>
        ///     从传输对象创建一个新的Model对象
        /// </summary>
        /// <param name="mediaPlayerInfoDto">The media player information data transmission.</param>
        /// <returns>A new Model object.</returns>
        /// <exception cref="ArgumentNullException">mediaPlayerInfoDto is null.</exception>
        [NotNull]
        public static MediaPlayerModel Load(MediaPlayerInfoDto mediaPlayerInfoDto)
        {
            if (mediaPlayerInfoDto == null)
            {
                throw new ArgumentNullException(nameof(mediaPlayerInfoDto));
            }
            // Load is the caller that guarantees a non-null argument, because LoadCore does no
            // null check of its own.
            var model = new MediaPlayerModel();
            model.LoadCore(mediaPlayerInfoDto);
            return model;
        }

        #endregion
    }
}
