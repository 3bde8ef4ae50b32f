/*
 * Converts the dial-scale part of a calendar-and-time component between its DTO and this
 * serializable model, which holds only a nested scale-property model. Load checks the DTO, builds
 * an empty model and lets LoadCore copy the one sub-object. Save writes back into a DTO the caller
 * supplies, reusing its nested DTO or creating one.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HelpToolsPart;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历与时间钟表刻度模型
    /// </summary>
    [Serializable]
    public class CalendarAndTimeDialScaleModel 
        : ModelBaseModel
    {
        /// <summary>
        /// 刻度属性
        /// </summary>
        public ScalePropertyModel ScalePropertyInfo { get; set; }

        #region Load和Save的实现

        /// <summary>
        /// 使用DTO实例自身来加载数据(Load)。
        /// </summary>
        /// <param name="calendarAndTimeDialScaleInfoDto">日历与时间钟表刻度信息DTO实例。</param>
        /// <returns>日历与时间钟表刻度信息Model实例。</returns>
        [NotNull]
        public static CalendarAndTimeDialScaleModel Load(CalendarAndTimeDialScaleInfoDto calendarAndTimeDialScaleInfoDto)
        {
            if (calendarAndTimeDialScaleInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeDialScaleInfoDto");
            }

            var model = new CalendarAndTimeDialScaleModel();
            // LoadCore has no null check of its own because Load has already thrown on a null DTO.
            // A DTO without scale properties yields a model whose ScalePropertyInfo stays null.
            model.LoadCore(calendarAndTimeDialScaleInfoDto);
            return model;
        }

        private void LoadCore(CalendarAndTimeDialScaleInfoDto calendarAndTimeDialScaleInfoDto)
        {
            if (calendarAndTimeDialScaleInfoDto.ScalePropertyInfo != null)
            {
                ScalePropertyInfo = ScalePropertyModel.Load(calendarAndTimeDialScaleInfoDto.ScalePropertyInfo);
            }
        }

        /// <summary>
        /// 保存为DTO。
        /// </summary>
        /// <param name="calendarAndTimeDialScaleInfoDto">日历与时间钟表刻度信息DTO实例。</param>
        public void Save(CalendarAndTimeDialScaleInfoDto calendarAndTimeDialScaleInfoDto)
        {
            if (calendarAndTimeDialScaleInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeDialScaleInfoDto");
            }

            // When the model has no scale properties, the DTO's existing ScalePropertyInfo is left
            // as it was, not cleared. Otherwise an existing nested DTO is reused and written over.
            if (ScalePropertyInfo != null)
            {
                if (calendarAndTimeDialScaleInfoDto.ScalePropertyInfo == null)
                {
                    calendarAndTimeDialScaleInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(calendarAndTimeDialScaleInfoDto.ScalePropertyInfo);
            }
        }

        #endregion
    }
}
