/*
 * Holds the settings of one timer in a timer list: the trigger-and-break settings and the timer
 * function. It converts to and from TimerItemInfoDto by loading only the parts the DTO carries and
 * saving only the parts the model holds, creating sub-DTOs as needed. Through ITimerItemModel it
 * offers both parts as read-only interface types. The address providers and the list checker take
 * a timer item in that form.
 */
using System;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Window;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    [Serializable]
    public class TimerItemModel : ModelBaseModel,ITimerItemModel
    {
        /// <summary>
        /// These are the concrete, settable parts used by Load and Save. Either may be null when
        /// the source DTO lacked it.
        /// </summary>
        public TimerTriggerAndBreakModel TimerTriggerAndBreakInfo { get; set; }

        public TimerFunctionModel TimerFunctionInfo { get; set; }

        /// <summary>
        /// The explicit implementations return the same objects as the public properties, typed as
        /// interfaces. Code holding only ITimerItemModel can read the parts but cannot replace
        /// them.
        /// </summary>
        ITimerTriggerAndBreakModel ITimerItemModel.TimerTriggerAndBreakInfo
        {
            get { return TimerTriggerAndBreakInfo; }
        }

        ITimerFunctionModel ITimerItemModel.TimerFunctionInfo
        {
            get { return TimerFunctionInfo; }
        }

        /// <summary>
        /// Throws on a null DTO and otherwise always returns a new model.
        /// </summary>
        [NotNull]
        public static TimerItemModel Load(TimerItemInfoDto timerItemInfoDto)
        {
            if (timerItemInfoDto == null)
            {
                throw new ArgumentNullException("timerItemInfoDto");
            }

            var model = new TimerItemModel();
            model.LoadCore(timerItemInfoDto);
            return model;
        }

        private void LoadCore(TimerItemInfoDto timerItemInfoDto)
        {
            // Only parts present in the DTO are loaded; any other property keeps its default of
            // null.
            if (timerItemInfoDto.TimerTriggerAndBreakInfo != null)
            {
                TimerTriggerAndBreakInfo =TimerTriggerAndBreakModel.Load(timerItemInfoDto.TimerTriggerAndBreakInfo);
            }

            if (timerItemInfoDto.TimerFunctionInfo != null)
            {
                TimerFunctionInfo = TimerFunctionModel.Load(timerItemInfoDto.TimerFunctionInfo);
            }
        }

        public void Save(TimerItemInfoDto timerItemInfoDto)
        {
            if (timerItemInfoDto == null)
            {
                throw new ArgumentNullException("timerItemInfoDto");
            }

            // A null part leaves the DTO's field untouched, and an existing sub-DTO is written
            // into rather than replaced.
            if (TimerTriggerAndBreakInfo != null)
            {
                if (timerItemInfoDto.TimerTriggerAndBreakInfo == null)
                {
                    timerItemInfoDto.TimerTriggerAndBreakInfo = new TimerTriggerAndBreakInfoDto();
                }
                TimerTriggerAndBreakInfo.Save(timerItemInfoDto.TimerTriggerAndBreakInfo);
            }

            if (TimerFunctionInfo != null)
            {
                if (timerItemInfoDto.TimerFunctionInfo == null)
                {
                    timerItemInfoDto.TimerFunctionInfo = new TimerFunctionInfoDto();
                }

                TimerFunctionInfo.Save(timerItemInfoDto.TimerFunctionInfo);
            }
        }
    }
}
