/*
 * Represents a stopwatch component and copies it to and from StopWatchInfoDto by delegating to
 * three section models: the stopwatch settings, the graph appearance and the conditional display
 * settings. Load validates the DTO and runs LoadCore, which builds each section present in the DTO
 * and then hands the same DTO to the base class. Save mirrors this, filling each section before
 * calling the base Save. The component's position is not stored here; it is taken from the display
 * settings section.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 秒表模型
    /// </summary>
    [Serializable]
    public class StopWatchModel : ComponentBaseModel
    {
        /// <summary>
        /// 图形类型
        /// </summary>
        /// <value>The type of the graphic.</value>
        public override GraphicType GraphicType
        {
            // The graphic type is a constant for this class and does not depend on any loaded
            // data.
            get { return GraphicTypes.StopWatch; }
        }

        /// <summary>
        /// 获取图元的公共位置信息
        /// </summary>
        /// <value>图形的公共位置信息.</value>
        public override IGraphicPosition Position
        {
            // Position is read through DisplaySettings, so DisplaySettings must be set first. A
            // model loaded from a DTO without display settings leaves it null, and reading
            // Position then throws NullReferenceException.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 秒表基本属性
        /// </summary>
        public StopWatchNormalModel StopWatchNormalInfo { get; set; }

        /// <summary>
        /// 图元外观的属性 [SwitchPart]
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        /// 图元基本属性 [DisplaySettingsWithCondition]
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// Loads the specified stop watch information dto.
        /// </summary>
        /// <param name="stopWatchInfoDto">The stop watch information dto.</param>
        /// <returns>加载的对象</returns>
        [NotNull]
        public static StopWatchModel Load(StopWatchInfoDto stopWatchInfoDto)
        {
            if (stopWatchInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchInfoDto");
            }

            // LoadCore is reached only through Load, so it always receives a DTO that passed the
            // null check above.
            var stopWatchModel = new StopWatchModel();
            stopWatchModel.LoadCore(stopWatchInfoDto);
            return stopWatchModel;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="stopWatchInfoDto">The stop watch information dto.</param>
        private void LoadCore(StopWatchInfoDto stopWatchInfoDto)
        {
            // Each section is loaded only if the DTO has it; absent sections stay null on the new
            // model.
            if (stopWatchInfoDto.StopWatchNormalInfo != null)
            {
                StopWatchNormalInfo = StopWatchNormalModel.Load(stopWatchInfoDto.StopWatchNormalInfo);
            }
            if (stopWatchInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(stopWatchInfoDto.GraphProperty);
            }
            if (stopWatchInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(stopWatchInfoDto.DisplaySettings, false);
            }
            // The base class loads its shared component data after the sections, from the same DTO
            // object.
            base.LoadCore(stopWatchInfoDto);
        }

        /// <summary>
        /// Saves the specified stop watch information dto.
        /// </summary>
        /// <param name="stopWatchInfoDto">The stop watch information dto.</param>
        /// <returns>stopWatchInfoDto</returns>
        /// <exception cref="System.ArgumentNullException">stopWatchInfoDto</exception>
        public StopWatchInfoDto Save(StopWatchInfoDto stopWatchInfoDto)
        {
            if (stopWatchInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchInfoDto");
            }
            // Each section is saved into the DTO's existing sub-object, which is created first
            // when missing. A section that is null on the model leaves the DTO's sub-object
            // untouched rather than removing it.
            if (StopWatchNormalInfo != null)
            {
                if (stopWatchInfoDto.StopWatchNormalInfo == null)
                {
                    stopWatchInfoDto.StopWatchNormalInfo = new StopWatchNormalInfoDto();
                }
                StopWatchNormalInfo.Save(stopWatchInfoDto.StopWatchNormalInfo);
            }
            if (GraphProperty != null)
            {
                if (stopWatchInfoDto.GraphProperty == null)
                {
                    stopWatchInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(stopWatchInfoDto.GraphProperty);
            }
            if (DisplaySettings != null)
            {
                if (stopWatchInfoDto.DisplaySettings == null)
                {
                    stopWatchInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(stopWatchInfoDto.DisplaySettings);
            }
            // Base members are written last, after all sections, into the same DTO.
            base.Save(stopWatchInfoDto);

            // The DTO passed in is returned after being updated in place, so callers can use
            // either reference.
            return stopWatchInfoDto;
        }
    }
}
