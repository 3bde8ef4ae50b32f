/*
 * Converts timer detail settings between a TimerDetailsInfoDto and a model with two parts: the
 * timer function and the trigger-and-break settings. Load checks its argument, creates an empty
 * model and lets LoadCore fill each part only when the DTO carries it. A part the DTO lacks
 * therefore stays null on the model. Save works the other way, writing into a DTO the caller owns
 * and creating a sub-DTO only where the model has a part to write.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Window;
using FenviDor.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    [Serializable]
    public class TimerDetailsModel : ModelBaseModel
    {
        public TimerFunctionModel TimerFunction { get; set; }
        public TimerTriggerAndBreakModel TimerTriggerAndBreakInfo { get; set; }

        /// <summary>
        /// Never returns null. A null DTO throws; any other DTO yields a new model, even one whose
        /// parts are both null.
        /// </summary>
        [NotNull]
        public static TimerDetailsModel Load(TimerDetailsInfoDto timerDetailsInfoDto)
        {
            if (timerDetailsInfoDto == null)
            {
                throw new ArgumentNullException("timerDetailsInfoDto");
            }
            var model = new TimerDetailsModel();
            model.LoadCore(timerDetailsInfoDto);

            return model;
        }

        private void LoadCore(TimerDetailsInfoDto timerDetailsInfoDto)
        {

            // Each part is loaded on its own; a DTO that carries only TimerTriggerAndBreakInfo
            // gives a model whose TimerFunction is null.
            if (timerDetailsInfoDto.TimerFunction != null)
            {
                TimerFunction = TimerFunctionModel.Load(timerDetailsInfoDto.TimerFunction);
            }

            if (timerDetailsInfoDto.TimerTriggerAndBreakInfo != null)
            {
                TimerTriggerAndBreakInfo = TimerTriggerAndBreakModel.Load(timerDetailsInfoDto.TimerTriggerAndBreakInfo);
            }
        }

        public void Save(TimerDetailsInfoDto timerDetailsInfoDto)
        {
            if (timerDetailsInfoDto == null)
            {
                throw new ArgumentNullException("timerDetailsInfoDto");
            }

            // A null model part is skipped, so the DTO keeps whatever value it had for that field
            // instead of having it cleared.
            if (TimerFunction != null)
            {
                // An existing sub-DTO is reused and written into in place; a new one is created
                // only when the field is null.
                if (timerDetailsInfoDto.TimerFunction == null)
                {
                    timerDetailsInfoDto.TimerFunction = new TimerFunctionInfoDto();
                }

                TimerFunction.Save(timerDetailsInfoDto.TimerFunction);
            }

            if (TimerTriggerAndBreakInfo != null)
            {
                if (timerDetailsInfoDto.TimerTriggerAndBreakInfo == null)
                {
                    timerDetailsInfoDto.TimerTriggerAndBreakInfo = new TimerTriggerAndBreakInfoDto();
                }

                TimerTriggerAndBreakInfo.Save(timerDetailsInfoDto.TimerTriggerAndBreakInfo);
            }
        }
    }
}
