/*
 * Maps a calendar-and-time screen component between CalendarAndTimeInfoDto and a serializable
 * model built from five sub-models: normal info, dial scale, graph property, display settings with
 * condition, and dynamic graph info. Load validates the DTO and delegates to LoadCore, which fills
 * each sub-model only when its DTO part is present and then hands the DTO to the base component
 * for the shared fields. Save goes the other way: it creates any missing nested DTO, writes every
 * sub-model, stamps Version 1 and then calls the base Save. The explicit interface members expose
 * the sub-models through ICalendarAndTimeModel's read-only view.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历与时间模型
    /// </summary>
    [Serializable]
    public class CalendarAndTimeModel
        : ComponentBaseModel, ICalendarAndTimeModel
    {
        /// <summary>
        /// 控件图形类型。
        /// </summary>
        public override GraphicType GraphicType
        {
            // The graphic type is fixed for this class and does not depend on loaded data.
            get { return GraphicTypes.CalendarAndTime; }
        }

        /// <summary>
        /// 图形的位置信息。
        /// </summary>
        public override IGraphicPosition Position
        {
            // Position is read through DisplaySettings, so DisplaySettings must be set before
            // Position is used. A model loaded from a DTO without display settings leaves it null.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 普通信息
        /// </summary>
        public CalendarAndTimeNormalModel CalendarAndTimeNormalInfo { get; set; }

        /// <summary>
        /// 钟表刻度信息
        /// </summary>
        public CalendarAndTimeDialScaleModel CalendarAndTimeDialScaleInfo { get; set; }

        /// <summary>
        /// 图形属性
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        /// 显示设置。
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// 动态图形信息
        /// </summary>
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        /// <summary>
        /// These explicit implementations return the same instances as the public properties, so
        /// callers holding the interface see changes made through the class.
        /// </summary>
        ICalendarAndTimeNormalModel ICalendarAndTimeModel.NormalInfo
        {
            get { return CalendarAndTimeNormalInfo; }
        }

        IDisplaySettingsWithConditionModel ICalendarAndTimeModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IDynamicGraphModel ICalendarAndTimeModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        IGraphPropertyModel ICalendarAndTimeModel.GraphProperty
        {
            get { return GraphProperty; }
        }

        #region Load和Save的实现
        /// <summary>
        /// 使用DTO实例自身来加载数据(Load)。
        /// </summary>
        /// <param name="calendarAndTimeInfoDto">日历与时间信息DTO实例。</param>
        /// <returns>日历与时间信息Model实例。</returns>
        [NotNull]
        public static CalendarAndTimeModel Load(CalendarAndTimeInfoDto calendarAndTimeInfoDto)
        {
            if (calendarAndTimeInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeInfoDto");
            }

            var model = new CalendarAndTimeModel();
            model.LoadCore(calendarAndTimeInfoDto);
            return model;
        }

        private void LoadCore(CalendarAndTimeInfoDto calendarAndTimeInfoDto)
        {
            // A DTO below version 1 gets a fresh DynamicGraphInfo, replacing any it already had.
            // The new one holds the address from AddressInfoDto.GetWordAddress and the
            // calendar-and-time component type, and the input DTO itself is changed. This step
            // must stay before the DynamicGraphInfo check further down, which then loads the new
            // DTO into DynamicGraphModel. For example, a DTO with Version 0 always ends with a
            // non-null DynamicGraphInfo, while one with Version 1 keeps whatever it had, even
            // null.
            if (calendarAndTimeInfoDto.Version < 1)
            {
                calendarAndTimeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto { ControlAddress = AddressInfoDto.GetWordAddress(), ComponentType = ComponentTypeDto.CalendarAndTime };
            }
            if (calendarAndTimeInfoDto.CalendarAndTimeNormalInfo != null)
            {
                CalendarAndTimeNormalInfo = CalendarAndTimeNormalModel.Load(calendarAndTimeInfoDto.CalendarAndTimeNormalInfo);
            }
            if (calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo != null)
            {
                CalendarAndTimeDialScaleInfo = CalendarAndTimeDialScaleModel.Load(calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo);
            }
            if (calendarAndTimeInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(calendarAndTimeInfoDto.GraphProperty);
            }
            if (calendarAndTimeInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(calendarAndTimeInfoDto.DisplaySettings, false);
            }
            if (calendarAndTimeInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(calendarAndTimeInfoDto.DynamicGraphInfo);
            }
            // The base class loads its shared fields last, after all sub-models are in place.
            base.LoadCore(calendarAndTimeInfoDto);
        }

        /// <summary>
        /// 保存为DTO。
        /// </summary>
        /// <param name="calendarAndTimeInfoDto">日历与时间信息DTO实例。</param>
        /// <returns>日历与时间信息DTO实例。</returns>
        public CalendarAndTimeInfoDto Save(CalendarAndTimeInfoDto calendarAndTimeInfoDto)
        {
            if (calendarAndTimeInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeInfoDto");
            }

            // Unlike LoadCore, Save checks none of the five sub-model properties, so each must be
            // non-null here or the call on it throws NullReferenceException. Only the nested DTOs
            // are created on demand.
            if (calendarAndTimeInfoDto.CalendarAndTimeNormalInfo == null)
            {
                calendarAndTimeInfoDto.CalendarAndTimeNormalInfo = new CalendarAndTimeNormalInfoDto();
            }
            CalendarAndTimeNormalInfo.Save(calendarAndTimeInfoDto.CalendarAndTimeNormalInfo);
            if (calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo == null)
            {
                calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo = new CalendarAndTimeDialScaleInfoDto();
            }
            CalendarAndTimeDialScaleInfo.Save(calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo);
            if (calendarAndTimeInfoDto.GraphProperty == null)
            {
                calendarAndTimeInfoDto.GraphProperty = new GraphPropertyInfoDto();
            }
            GraphProperty.Save(calendarAndTimeInfoDto.GraphProperty);
            if (calendarAndTimeInfoDto.DisplaySettings == null)
            {
                calendarAndTimeInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }
            DisplaySettings.Save(calendarAndTimeInfoDto.DisplaySettings);
            if (calendarAndTimeInfoDto.DynamicGraphInfo == null)
            {
                calendarAndTimeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            DynamicGraphInfo.Save(calendarAndTimeInfoDto.DynamicGraphInfo);
            // Setting Version to 1 marks the DTO so a later LoadCore will not replace its
            // DynamicGraphInfo. The same DTO instance is returned to the caller.
            calendarAndTimeInfoDto.Version = 1;
            base.Save(calendarAndTimeInfoDto);
            return calendarAndTimeInfoDto;
        }
        #endregion
    }
}
