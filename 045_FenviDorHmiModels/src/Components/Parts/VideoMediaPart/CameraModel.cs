/*
 * Converts a camera graphic element between its editable model and its transfer object, in both
 * directions. The static Load rejects a null DTO, builds an empty instance and lets the private
 * LoadCore fill it. Save writes the model back into a DTO the caller supplies. Both methods walk
 * the same four nested parts (basic camera settings, video, graphic properties and display
 * settings), each through its own model's Load or Save, and only then hand the DTO to the base
 * class for the shared component fields.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.VideoMediaPart
{
    /// <summary>
    ///     摄像头
    /// </summary>
    [Serializable]
    public class CameraModel : ComponentBaseModel
    {
        #region 属性

        /// <summary>
        ///     图元类型
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.Camera;

        /// <summary>
        ///     图元坐标
        /// </summary>
        public override IGraphicPosition Position => DisplaySettings.Position;

        /// <summary>
        ///     摄像头基本信息
        /// </summary>
        public CameraNormalModel CameraNormalInfo { get; set; }

        /// <summary>
        ///     视频信息
        /// </summary>
        public VideoModel VideoInfo { get; set; }

        /// <summary>
        ///     图元属性
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        ///     显示设置
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #endregion

        #region 加载保存

        /// <summary>
        ///     创建新的实例
        /// </summary>
        public CameraModel()
        {
        }

        /// <summary>
        ///     将传输对象加载到当前实例中
        /// </summary>
        /// <param name="cameraInfoDto">Dto实例</param>
        private void LoadCore(CameraInfoDto cameraInfoDto)
        {
            // LoadCore does no null check of its own and relies on Load having rejected a null
            // DTO. Each nested part is converted only when the DTO carries it. A missing part
            // leaves the matching property at its default null on the fresh instance; no empty
            // model is put in its place.
            if (cameraInfoDto.CameraNormalInfo != null)
            {
                CameraNormalInfo = CameraNormalModel.Load(cameraInfoDto.CameraNormalInfo);
            }
            if (cameraInfoDto.VideoInfo != null)
            {
                VideoInfo = VideoModel.Load(cameraInfoDto.VideoInfo);
            }
            if (cameraInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(cameraInfoDto.GraphProperty);
            }
            if (cameraInfoDto.DisplaySettings != null)
            {
                // The false argument goes unchanged to the display settings loader. The Position
                // getter reads from the DisplaySettings built here, so it needs the DTO to have
                // carried this part.
                DisplaySettings = DisplaySettingsWithConditionModel.Load(cameraInfoDto.DisplaySettings, false);
            }

            // The base class reads its own fields from the same DTO after the camera-specific
            // parts are set.
            base.LoadCore(cameraInfoDto);
        }

        /// <summary>
        /// 将当前实例的属性途盖到传输对象中
        /// </summary>
        /// <param name="cameraInfoDto">Dto实例</param>
        /// <exception cref="ArgumentNullException">cameraInfoDto is null.</exception>
        public new GraphicsBaseDto Save(CameraInfoDto cameraInfoDto)
        {
            // A null argument throws before anything is written, so no partial update happens.
            if (cameraInfoDto == null)
            {
                throw new ArgumentNullException(nameof(cameraInfoDto));
            }

            // Save merges into the given DTO rather than replacing it. A nested DTO that already
            // exists is updated in place, and a new one is created only when the slot is empty.
            // When the model part is null, the DTO's existing part is left as it was. For example,
            // saving a model whose CameraNormalInfo is null over a DTO that already has one keeps
            // the old values.
            if (CameraNormalInfo != null)
            {
                if (cameraInfoDto.CameraNormalInfo == null)
                {
                    cameraInfoDto.CameraNormalInfo = new CameraNormalInfoDto();
                }
                CameraNormalInfo.Save(cameraInfoDto.CameraNormalInfo);
            }
            if (VideoInfo != null)
            {
                if (cameraInfoDto.VideoInfo == null)
                {
                    cameraInfoDto.VideoInfo = new VideoInfoDto();
                }
                VideoInfo.Save(cameraInfoDto.VideoInfo);
            }
            if (GraphProperty != null)
            {
                if (cameraInfoDto.GraphProperty == null)
                {
                    cameraInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(cameraInfoDto.GraphProperty);
            }
            if (DisplaySettings != null)
            {
                if (cameraInfoDto.DisplaySettings == null)
                {
                    cameraInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(cameraInfoDto.DisplaySettings);
            }

            // The base class writes the shared component fields last, into the same object.
            base.Save(cameraInfoDto);

            // The returned value is the instance that was passed in, typed as GraphicsBaseDto.
            // Save is declared with new, so it hides the base member rather than overriding it,
            // and a call made through a base-typed reference binds to the base Save.
            return cameraInfoDto;
        }

        /// <summary>
        ///     从传输对象创建一个新的Model对象
        /// </summary>
        /// <param name="cameraInfoDto">The camera information data transmission.</param>
        /// <returns>A new Model object.</returns>
        /// <exception cref="ArgumentNullException">cameraInfoDto is null.</exception>
        [NotNull]
        public static CameraModel Load(CameraInfoDto cameraInfoDto)
        {
            // Load is the entry point that validates input: a null DTO throws
            // ArgumentNullException before any instance exists.
            if (cameraInfoDto == null)
            {
                throw new ArgumentNullException(nameof(cameraInfoDto));
            }
            var model = new CameraModel();
            model.LoadCore(cameraInfoDto);
            return model;
        }

        #endregion
    }
}
