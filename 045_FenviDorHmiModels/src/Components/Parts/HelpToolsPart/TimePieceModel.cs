/*
 * Represents a TimePiece component and copies it to and from TimePieceInfoDto through four section
 * models: the normal settings, the function settings in TimePieceFunctionModel, the graph
 * appearance and the conditional display settings. Load checks the DTO and runs LoadCore, which
 * builds each section present and then calls the base LoadCore. Save fills each section in the
 * same order, then the base members, and returns the DTO. The component's position comes from the
 * display settings section rather than being stored here.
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
    /// 报时模型
    /// </summary>
    [Serializable]
    public class TimePieceModel : ComponentBaseModel
    {
        /// <summary>
        /// 图形类型
        /// </summary>
        /// <value>The type of the graphic.</value>
        public override GraphicType GraphicType
        {
            // The graphic type is a constant for this class and does not depend on loaded data.
            get { return GraphicTypes.TimePiece; }
        }

        /// <summary>
        /// 获取图元的公共位置信息
        /// </summary>
        /// <value>图形的公共位置信息.</value>
        public override IGraphicPosition Position
        {
            // Reading Position requires DisplaySettings to be non-null. It stays null when the
            // loaded DTO had no display settings, and the getter then throws
            // NullReferenceException.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 报时基本属性
        /// </summary>
        public TimePieceNormalModel TimePieceNormalInfo { get; set; }

        /// <summary>
        /// 报时功能
        /// </summary>
        public TimePieceFunctionModel TimePieceFunctionInfo { get; set; }

        /// <summary>
        /// 图元外观的属性 [SwitchPart]
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        /// 图元基本属性 [DisplaySettingsWithCondition]
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// Loads the specified time piece information dto.
        /// </summary>
        /// <param name="timePieceInfoDto">The time piece information dto.</param>
        /// <returns>加载的对象</returns>
        [NotNull]
        public static TimePieceModel Load(TimePieceInfoDto timePieceInfoDto)
        {
            if (timePieceInfoDto == null)
            {
                throw new ArgumentNullException("timePieceInfoDto");
            }

            // LoadCore is reached only through Load, so it always receives a DTO that passed the
            // null check above.
            var timePieceModel = new TimePieceModel();
            timePieceModel.LoadCore(timePieceInfoDto);
            return timePieceModel;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="timePieceInfoDto">The time piece information dto.</param>
        private void LoadCore(TimePieceInfoDto timePieceInfoDto)
        {
            // Sections are created only for sub-objects the DTO holds; absent ones remain null on
            // the model, and later readers and Save must tolerate that.
            if (timePieceInfoDto.TimePieceNormalInfo != null)
            {
                TimePieceNormalInfo = TimePieceNormalModel.Load(timePieceInfoDto.TimePieceNormalInfo);
            }
            if (timePieceInfoDto.TimePieceFunctionInfo != null)
            {
                // The function section is built by TimePieceFunctionModel.Load, which copies the
                // action flags, Guids and notify addresses.
                TimePieceFunctionInfo = TimePieceFunctionModel.Load(timePieceInfoDto.TimePieceFunctionInfo);
            }
            if (timePieceInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(timePieceInfoDto.GraphProperty);
            }
            if (timePieceInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(timePieceInfoDto.DisplaySettings, false);
            }
            // Base component data is loaded last from the same DTO, after every section.
            base.LoadCore(timePieceInfoDto);
        }

        /// <summary>
        /// Saves the specified time piece information dto.
        /// </summary>
        /// <param name="timePieceInfoDto">The time piece information dto.</param>
        /// <returns>timePieceInfoDto</returns>
        /// <exception cref="System.ArgumentNullException">timePieceInfoDto</exception>
        public TimePieceInfoDto Save(TimePieceInfoDto timePieceInfoDto)
        {
            if (timePieceInfoDto == null)
            {
                throw new ArgumentNullException("timePieceInfoDto");
            }
            // Each present section is saved into the DTO's existing sub-object, which is created
            // first when missing. Sections that are null on the model leave the DTO's sub-object
            // unchanged rather than clearing it.
            if (TimePieceNormalInfo != null)
            {
                if (timePieceInfoDto.TimePieceNormalInfo == null)
                {
                    timePieceInfoDto.TimePieceNormalInfo = new TimePieceNormalInfoDto();
                }
                TimePieceNormalInfo.Save(timePieceInfoDto.TimePieceNormalInfo);
            }
            if (TimePieceFunctionInfo != null)
            {
                if (timePieceInfoDto.TimePieceFunctionInfo == null)
                {
                    timePieceInfoDto.TimePieceFunctionInfo = new TimePieceFunctionInfoDto();
                }
                TimePieceFunctionInfo.Save(timePieceInfoDto.TimePieceFunctionInfo);
            }
            if (GraphProperty != null)
            {
                if (timePieceInfoDto.GraphProperty == null)
                {
                    timePieceInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(timePieceInfoDto.GraphProperty);
            }
            if (DisplaySettings != null)
            {
                if (timePieceInfoDto.DisplaySettings == null)
                {
                    timePieceInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(timePieceInfoDto.DisplaySettings);
            }
            // Base members are written after all sections, into the same DTO.
            base.Save(timePieceInfoDto);
            // The argument itself is returned, already updated in place.
            return timePieceInfoDto;
        }
    }
}
