/*
 * Holds the trigger and close settings of a timer part and copies them to and from
 * TimerTriggerAndBreakInfoDto. Enums convert through FromDto and ToDto. Addresses, the repeat
 * frequency and the condition lists use their own Load or Save. Flags and cycle counts are copied
 * directly. The model stores every address and list whatever the conditions are.
 * TimerTriggerAndBreakLocationManager decides which of them are active from TriggerCondition,
 * CloseCondition and IsStatusRegister. Explicit interface members return the same instances under
 * interface types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak
{
    [Serializable]
    public class TimerTriggerAndBreakModel : ModelBaseModel, ITimerTriggerAndBreakModel
    {
        /// <summary>
        /// TriggerCondition selects the trigger input used for location: BitStatus uses
        /// TriggerBitAddress, WordValue uses TriggerWordAddress, and Condition uses
        /// TriggerConditionCollection.
        /// </summary>
        public TriggerCondition TriggerCondition
        {
            get; set;
        }

        public AddressModel TriggerBitAddress
        {
            get; set;
        }

        public AddressModel TriggerWordAddress
        {
            get; set;
        }

        public TriggerMode TriggerMode
        {
            get; set;
        }

        public bool AutoReset
        {
            get; set;
        }

        public List<GraphicsConditionSettingModel> TriggerConditionCollection
        {
            get; set;
        }

        /// <summary>
        /// CloseCondition selects the close input: ExceedFrequency uses RepeatFrequency unless the
        /// trigger is BitStatus, and Condition uses CloseConditionCollection.
        /// </summary>
        public CloseCondition CloseCondition
        {
            get; set;
        }

        public NumberModel RepeatFrequency
        {
            get; set;
        }

        public List<GraphicsConditionSettingModel> CloseConditionCollection
        {
            get; set;
        }

        public bool EnableHighSpeedTimer
        {
            get; set;
        }

        public int ExecutionCycle
        {
            get; set;
        }

        public bool IsDelay
        {
            get; set;
        }

        /// <summary>
        /// IsStatusRegister switches StatusRegisterAddress on for location, which also requires the
        /// address to be non-null.
        /// </summary>
        public bool IsStatusRegister
        {
            get; set;
        }

        public AddressModel StatusRegisterAddress
        {
            get; set;
        }

        public int DelayExecutionCycle
        {
            get; set;
        }

        public bool RepeatFrequencyConstantSelected
        {
            get; set;
        }

        /// <summary>
        /// These views return the stored instances unchanged, so each is null when its DTO value
        /// was absent at load time.
        /// </summary>
        IWritableAddress ITimerTriggerAndBreakModel.TriggerBitAddress => this.TriggerBitAddress;

        IWritableAddress ITimerTriggerAndBreakModel.TriggerWordAddress => this.TriggerWordAddress;

        IWritableAddress ITimerTriggerAndBreakModel.StatusRegisterAddress => this.StatusRegisterAddress;

        /// <summary>
        /// The list is exposed as a plain enumerable. Interface callers see null when it was not
        /// loaded, and the location manager calls Any() on it.
        /// </summary>
        IEnumerable<IGraphicsConditionModel> ITimerTriggerAndBreakModel.TriggerConditionCollection
            => this.TriggerConditionCollection;

        IEnumerable<IGraphicsConditionModel> ITimerTriggerAndBreakModel.CloseConditionCollection
            => this.CloseConditionCollection;

        INumberModel ITimerTriggerAndBreakModel.RepeatFrequency => this.RepeatFrequency;

        [NotNull]
        public static TimerTriggerAndBreakModel Load([NotNull] TimerTriggerAndBreakInfoDto timerTriggerAndBreakInfoDto)
        {
            if (timerTriggerAndBreakInfoDto == null)
            {
                throw new ArgumentNullException("timerTriggerAndBreakInfoDto");
            }
            var model = new TimerTriggerAndBreakModel();
            model.LoadCore(timerTriggerAndBreakInfoDto);
            return model;
        }

        private void LoadCore([NotNull] TimerTriggerAndBreakInfoDto timerTriggerAndBreakInfoDto)
        {
            // Enum and scalar members are always assigned. Reference members are assigned only
            // when the DTO supplies them, so on a fresh model they remain null.
            TriggerCondition = timerTriggerAndBreakInfoDto.TriggerCondition.FromDto();
            if (timerTriggerAndBreakInfoDto.TriggerBitAddress != null)
            {
                TriggerBitAddress = AddressModel.Load(timerTriggerAndBreakInfoDto.TriggerBitAddress);
            }
            if (timerTriggerAndBreakInfoDto.TriggerWordAddress != null)
            {
                TriggerWordAddress = AddressModel.Load(timerTriggerAndBreakInfoDto.TriggerWordAddress);
            }
            TriggerMode = timerTriggerAndBreakInfoDto.TriggerMode.FromDto();
            AutoReset = timerTriggerAndBreakInfoDto.AutoReset;
            if (timerTriggerAndBreakInfoDto.TriggerConditionCollection != null)
            {
                // Conditions are converted in DTO order, so an index frame picks the entry at the
                // same position it had in the DTO.
                TriggerConditionCollection = timerTriggerAndBreakInfoDto.TriggerConditionCollection.Select(GraphicsConditionSettingModel.Load).ToList();
            }
            CloseCondition = timerTriggerAndBreakInfoDto.CloseCondition.FromDto();
            if (timerTriggerAndBreakInfoDto.RepeatFrequency != null)
            {
                RepeatFrequency = NumberModel.Load(timerTriggerAndBreakInfoDto.RepeatFrequency);
            }
            if (timerTriggerAndBreakInfoDto.CloseConditionCollection != null)
            {
                CloseConditionCollection = timerTriggerAndBreakInfoDto.CloseConditionCollection.Select(GraphicsConditionSettingModel.Load).ToList();
            }
            EnableHighSpeedTimer = timerTriggerAndBreakInfoDto.EnableHighSpeedTimer;
            ExecutionCycle = timerTriggerAndBreakInfoDto.ExecutionCycle;
            IsDelay = timerTriggerAndBreakInfoDto.IsDelay;
            DelayExecutionCycle = timerTriggerAndBreakInfoDto.DelayExecutionCycle;
            RepeatFrequencyConstantSelected = timerTriggerAndBreakInfoDto.RepeatFrequencyConstantSelected;
            if (timerTriggerAndBreakInfoDto.StatusRegisterAddress != null)
            {
                StatusRegisterAddress = AddressModel.Load(timerTriggerAndBreakInfoDto.StatusRegisterAddress);
            }
            // The flag is copied independently of the address above, so it can be true while
            // StatusRegisterAddress is null.
            IsStatusRegister = timerTriggerAndBreakInfoDto.IsStatusRegister;
        }

        public void Save([NotNull] TimerTriggerAndBreakInfoDto timerTriggerAndBreakInfoDto)
        {
            if (timerTriggerAndBreakInfoDto == null)
            {
                throw new ArgumentNullException("timerTriggerAndBreakInfoDto");
            }
            timerTriggerAndBreakInfoDto.TriggerCondition = TriggerCondition.ToDto();
            // A null address on the model leaves any address already in the DTO in place rather
            // than clearing it. An existing nested DTO is filled in place.
            if (TriggerBitAddress != null)
            {
                if (timerTriggerAndBreakInfoDto.TriggerBitAddress == null)
                {
                    timerTriggerAndBreakInfoDto.TriggerBitAddress = new AddressInfoDto();
                }
                TriggerBitAddress.Save(timerTriggerAndBreakInfoDto.TriggerBitAddress);
            }
            if (TriggerWordAddress != null)
            {
                if (timerTriggerAndBreakInfoDto.TriggerWordAddress == null)
                {
                    timerTriggerAndBreakInfoDto.TriggerWordAddress = new AddressInfoDto();
                }
                TriggerWordAddress.Save(timerTriggerAndBreakInfoDto.TriggerWordAddress);
            }
            timerTriggerAndBreakInfoDto.TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerModeExtension.ToDto(TriggerMode);
            timerTriggerAndBreakInfoDto.AutoReset = AutoReset;
            if (TriggerConditionCollection != null)
            {
                // Each condition is saved into a new GraphicsVisibilityConditionInfoDto, and the
                // DTO's list is replaced as a whole. A null model list leaves the DTO's list
                // unchanged.
                timerTriggerAndBreakInfoDto.TriggerConditionCollection = TriggerConditionCollection.Select(t => {
                    var graphicsVisibilityConditionInfoDto = new GraphicsVisibilityConditionInfoDto();
                    t.Save(graphicsVisibilityConditionInfoDto);
                    return graphicsVisibilityConditionInfoDto;
                }).ToList();
            }
            timerTriggerAndBreakInfoDto.CloseCondition = CloseCondition.ToDto();
            if (RepeatFrequency != null)
            {
                if (timerTriggerAndBreakInfoDto.RepeatFrequency == null)
                {
                    timerTriggerAndBreakInfoDto.RepeatFrequency = new NumberInfoDto();
                }
                RepeatFrequency.Save(timerTriggerAndBreakInfoDto.RepeatFrequency);
            }
            if (CloseConditionCollection != null)
            {
                timerTriggerAndBreakInfoDto.CloseConditionCollection = CloseConditionCollection.Select(t => {
                    var graphicsVisibilityConditionInfoDto = new GraphicsVisibilityConditionInfoDto();
                    t.Save(graphicsVisibilityConditionInfoDto);
                    return graphicsVisibilityConditionInfoDto;
                }).ToList();
            }
            // Flags and cycle counts are always written, so they overwrite whatever the DTO held
            // before.
            timerTriggerAndBreakInfoDto.EnableHighSpeedTimer = EnableHighSpeedTimer;
            timerTriggerAndBreakInfoDto.ExecutionCycle = ExecutionCycle;
            timerTriggerAndBreakInfoDto.IsDelay = IsDelay;
            timerTriggerAndBreakInfoDto.DelayExecutionCycle = DelayExecutionCycle;
            timerTriggerAndBreakInfoDto.RepeatFrequencyConstantSelected = RepeatFrequencyConstantSelected;
            // StatusRegisterAddress follows the same rule: it is written only when set, and
            // IsStatusRegister is then written regardless.
            if (StatusRegisterAddress != null)
            {
                if (timerTriggerAndBreakInfoDto.StatusRegisterAddress == null)
                {
                    timerTriggerAndBreakInfoDto.StatusRegisterAddress = new AddressInfoDto();
                }
                StatusRegisterAddress.Save(timerTriggerAndBreakInfoDto.StatusRegisterAddress);
            }
            timerTriggerAndBreakInfoDto.IsStatusRegister = IsStatusRegister;
        }
    }
}
