/*
 * Models a timer graphic component made of display settings, which also supply its on-screen
 * position, and a timer list. It converts to and from TimerInfoDto. Load fills the timer-specific
 * parts and then lets the base class read the shared component data from the same DTO. Save
 * creates any missing nested DTO before delegating to each part, then calls the base save and
 * returns the DTO it was given. Parts that are null on the model are skipped in both directions.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    [Serializable]
    public class TimerModel : ComponentBaseModel, ITimerModel, IComponentModel, IGraphicModel, IHasComment
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Timer; }
        }

        /// <summary>
        /// Position is read through DisplaySettings, so DisplaySettings must be set before Position
        /// is used. It stays null when the loaded DTO had no display settings.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public DisplaySettingsWithConditionModel DisplaySettings
        {
            get; set;
        }

        public TimerListModel TimerList
        {
            get; set;
        }

        ITimerListModel ITimerModel.TimerList => this.TimerList;

        [NotNull]
        public static TimerModel Load([NotNull] TimerInfoDto timerInfoDto)
        {
            if (timerInfoDto == null)
            {
                throw new ArgumentNullException("timerInfoDto");
            }

            var model = new TimerModel();
            model.LoadCore(timerInfoDto);
            return model;
        }

        private void LoadCore([NotNull] TimerInfoDto timerInfoDto)
        {
            if (timerInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(timerInfoDto.DisplaySettings, false);
            }
            if (timerInfoDto.TimerList != null)
            {
                TimerList = TimerListModel.Load(timerInfoDto.TimerList);
            }
            // Shared component fields are loaded by the base class only after DisplaySettings and
            // TimerList are set from the same DTO.
            base.LoadCore(timerInfoDto);
        }

        public TimerInfoDto Save([NotNull] TimerInfoDto timerInfoDto)
        {
            if (timerInfoDto == null)
            {
                throw new ArgumentNullException("timerInfoDto");
            }

            if (DisplaySettings != null)
            {
                // An existing nested DTO is reused and overwritten in place, and a new one is
                // created only when it is absent. This lets Save fill both fresh and previously
                // saved DTOs.
                if (timerInfoDto.DisplaySettings == null)
                {
                    timerInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(timerInfoDto.DisplaySettings);
            }
            if (TimerList != null)
            {
                if (timerInfoDto.TimerList == null)
                {
                    timerInfoDto.TimerList = new TimerListInfoDto();
                }
                TimerList.Save(timerInfoDto.TimerList);
            }
            // Base fields are written last, into the same DTO instance that the timer-specific
            // parts were saved into.
            base.Save(timerInfoDto);
            // The same instance that was passed in is returned, so calls can be chained.
            return timerInfoDto;
        }
    }
}
