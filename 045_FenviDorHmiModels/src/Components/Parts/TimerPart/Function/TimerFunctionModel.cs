/*
 * Holds a timer part's function settings as plain auto-properties. These cover macro and
 * status-setting options, bit and word addresses, a setting value, Subtraction, Max and Min values
 * with their Minus counterparts, circular and reverse flags, and audio options. Load creates a
 * model from a TimerFunctionInfoDto, and Save writes the model back into an existing dto. Nested
 * address and data models are loaded only when the dto holds them. They are saved only when the
 * model holds them, and the dto's nested object is created if missing. The ITimerFunctionModel
 * members expose these nested models through the IWritableAddress and IDataModel interface types.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.Function
{
    [Serializable]
    public class TimerFunctionModel : ModelBaseModel, ITimerFunctionModel
    {
        #region Macro.
        /// <summary>
        /// These are plain auto-properties. Setting them runs no CSLA property checks and records
        /// no change tracking through GetProperty or SetProperty.
        /// </summary>
        public bool RunMacro { get; set; }
        public Guid MacroSetting { get; set; }

        public bool StatusSetting { get; set; }

        public SettingBitAndWordType SettingBitAndWord { get; set; }

        public SettingWayType SettingWay { get; set; }

        /// <summary>
        /// Null when the loaded dto had no bit address. In that case Save leaves the target dto's
        /// BitAddress untouched.
        /// </summary>
        public AddressModel BitAddress { get; set; }

        public AddressModel WordAddress { get; set; }

        public DataModel SettingValue { get; set; }
        #endregion

        /// <summary>
        /// Each of these six values stays null if its dto counterpart was null at load time.
        /// </summary>
        public DataModel SubtractionValue { get; set; }
        public DataModel MinusSubtractionValue { get; set; }
        public DataModel MaxValue { get; set; }
        public DataModel MinusMaxValue { get; set; }
        public DataModel MinValue { get; set; }
        public DataModel MinusMinValue { get; set; }

        /// <summary>
        /// The enum settings here are stored as model enums and converted with FromDto and ToDto at
        /// the dto boundary.
        /// </summary>
        public TimerFunctionSettingType TimerFunctionSetting { get; set; }
        public bool EnableCircular { get; set; }
        public bool EnableReverse { get; set; }

        public bool MinusEnableCircular { get; set; }
        public bool MinusEnableReverse { get; set; }
        public bool IsAudioPlay { get; set; }
        public Guid AudioID { get; set; }

        /// <summary>
        /// The explicit implementations return the concrete models typed as interfaces, and a null
        /// passes through unchanged. Callers using ITimerFunctionModel can read these members but
        /// can't assign them.
        /// </summary>
        IWritableAddress ITimerFunctionModel.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress ITimerFunctionModel.WordAddress
        {
            get { return WordAddress; }
        }

        IDataModel ITimerFunctionModel.SettingValue
        {
            get { return SettingValue; }
        }

        IDataModel ITimerFunctionModel.SubtractionValue
        {
            get { return SubtractionValue; }
        }

        IDataModel ITimerFunctionModel.MinusSubtractionValue
        {
            get { return MinusSubtractionValue; }
        }

        IDataModel ITimerFunctionModel.MaxValue
        {
            get { return MaxValue; }
        }

        IDataModel ITimerFunctionModel.MinusMaxValue
        {
            get { return MinusMaxValue; }
        }

        IDataModel ITimerFunctionModel.MinValue
        {
            get { return MinValue; }
        }

        IDataModel ITimerFunctionModel.MinusMinValue
        {
            get { return MinusMinValue; }
        }

        /// <summary>
        /// Validates the dto, then fills a new model through LoadCore. A null dto throws
        /// ArgumentNullException before any model is created.
        /// </summary>
        [NotNull]
        public static TimerFunctionModel Load(TimerFunctionInfoDto timerFunctionInfoDto)
        {
            if (timerFunctionInfoDto == null)
            {
                throw new ArgumentNullException("timerFunctionInfoDto");
            }

            var model = new TimerFunctionModel();
            model.LoadCore(timerFunctionInfoDto);
            return model;
        }

        /// <summary>
        /// Copies scalar fields and converts enums with FromDto. Each nested model is loaded only
        /// when the dto holds it, so a missing one leaves the property null instead of creating an
        /// empty model.
        /// </summary>
        private void LoadCore(TimerFunctionInfoDto timerFunctionInfoDto)
        {
            RunMacro = timerFunctionInfoDto.RunMacro;
            MacroSetting = timerFunctionInfoDto.MacroSetting;
            StatusSetting = timerFunctionInfoDto.StatusSetting;
            SettingBitAndWord = timerFunctionInfoDto.SettingBitAndWord.FromDto();
            SettingWay = timerFunctionInfoDto.SettingWay.FromDto();

            if (timerFunctionInfoDto.BitAddress != null)
            {
                BitAddress = AddressModel.Load(timerFunctionInfoDto.BitAddress);
            }
            if (timerFunctionInfoDto.WordAddress != null)
            {
                WordAddress = AddressModel.Load(timerFunctionInfoDto.WordAddress);
            }
            if (timerFunctionInfoDto.SettingValue != null)
            {
                SettingValue = DataModel.Load(timerFunctionInfoDto.SettingValue);
            }
            if (timerFunctionInfoDto.SubtractionValue != null)
            {
                SubtractionValue = DataModel.Load(timerFunctionInfoDto.SubtractionValue);
            }
            if (timerFunctionInfoDto.MinusSubtractionValue != null)
            {
                MinusSubtractionValue = DataModel.Load(timerFunctionInfoDto.MinusSubtractionValue);
            }
            if (timerFunctionInfoDto.MaxValue != null)
            {
                MaxValue = DataModel.Load(timerFunctionInfoDto.MaxValue);
            }
            if (timerFunctionInfoDto.MinusMaxValue != null)
            {
                MinusMaxValue = DataModel.Load(timerFunctionInfoDto.MinusMaxValue);
            }
            if (timerFunctionInfoDto.MinValue != null)
            {
                MinValue = DataModel.Load(timerFunctionInfoDto.MinValue);
            }
            if (timerFunctionInfoDto.MinusMinValue != null)
            {
                MinusMinValue = DataModel.Load(timerFunctionInfoDto.MinusMinValue);
            }

            // TimerFunctionSetting is converted like SettingBitAndWord and SettingWay above. The
            // flags and audio values are copied directly.
            TimerFunctionSetting = timerFunctionInfoDto.TimerFunctionSetting.FromDto();
            EnableCircular = timerFunctionInfoDto.EnableCircular;
            EnableReverse = timerFunctionInfoDto.EnableReverse;
            MinusEnableCircular = timerFunctionInfoDto.MinusEnableCircular;
            MinusEnableReverse = timerFunctionInfoDto.MinusEnableReverse;

            IsAudioPlay = timerFunctionInfoDto.IsAudioPlay;
            AudioID = timerFunctionInfoDto.AudioID;
        }

        /// <summary>
        /// Writes into a dto supplied by the caller instead of creating one, so any nested field
        /// the model leaves null keeps the dto's existing value. For example, a model loaded from a
        /// dto without MaxValue, saved into a dto whose MaxValue is set, leaves that MaxValue as it
        /// was. A null dto throws ArgumentNullException.
        /// </summary>
        public void Save(TimerFunctionInfoDto timerFunctionInfoDto)
        {
            if (timerFunctionInfoDto == null)
            {
                throw new ArgumentNullException("timerFunctionInfoDto");
            }

            timerFunctionInfoDto.RunMacro = RunMacro;
            timerFunctionInfoDto.MacroSetting = MacroSetting;
            timerFunctionInfoDto.StatusSetting = StatusSetting;
            timerFunctionInfoDto.SettingBitAndWord = SettingBitAndWord.ToDto();
            timerFunctionInfoDto.SettingWay = SettingWay.ToDto();

            if (BitAddress != null)
            {
                // The nested dto is created only when missing, so an existing one is updated in
                // place by BitAddress.Save.
                if (timerFunctionInfoDto.BitAddress == null)
                {
                    timerFunctionInfoDto.BitAddress = new AddressInfoDto();
                }

                BitAddress.Save(timerFunctionInfoDto.BitAddress);
            }
            if (WordAddress != null)
            {
                if (timerFunctionInfoDto.WordAddress == null)
                {
                    timerFunctionInfoDto.WordAddress = new AddressInfoDto();
                }

                WordAddress.Save(timerFunctionInfoDto.WordAddress);
            }
            if (SettingValue != null)
            {
                // Each data value follows the same pattern: allocate a DataInfoDto when needed,
                // then let the model fill it.
                if (timerFunctionInfoDto.SettingValue == null)
                {
                    timerFunctionInfoDto.SettingValue = new DataInfoDto();
                }

                SettingValue.Save(timerFunctionInfoDto.SettingValue);
            }
            if (SubtractionValue != null)
            {
                if (timerFunctionInfoDto.SubtractionValue == null)
                {
                    timerFunctionInfoDto.SubtractionValue = new DataInfoDto();
                }
                SubtractionValue.Save(timerFunctionInfoDto.SubtractionValue);
            }
            if (MinusSubtractionValue != null)
            {
                if (timerFunctionInfoDto.MinusSubtractionValue == null)
                {
                    timerFunctionInfoDto.MinusSubtractionValue = new DataInfoDto();
                }
                MinusSubtractionValue.Save(timerFunctionInfoDto.MinusSubtractionValue);
            }
            if (MaxValue != null)
            {
                if (timerFunctionInfoDto.MaxValue == null)
                {
                    timerFunctionInfoDto.MaxValue = new DataInfoDto();
                }
                MaxValue.Save(timerFunctionInfoDto.MaxValue);
            }
            if (MinusMaxValue != null)
            {
                if (timerFunctionInfoDto.MinusMaxValue == null)
                {
                    timerFunctionInfoDto.MinusMaxValue = new DataInfoDto();
                }
                MinusMaxValue.Save(timerFunctionInfoDto.MinusMaxValue);
            }
            if (MinValue != null)
            {
                if (timerFunctionInfoDto.MinValue == null)
                {
                    timerFunctionInfoDto.MinValue = new DataInfoDto();
                }
                MinValue.Save(timerFunctionInfoDto.MinValue);
            }
            if (MinusMinValue != null)
            {
                if (timerFunctionInfoDto.MinusMinValue == null)
                {
                    timerFunctionInfoDto.MinusMinValue = new DataInfoDto();
                }
                MinusMinValue.Save(timerFunctionInfoDto.MinusMinValue);
            }

            // Enums convert back with ToDto, mirroring the FromDto calls in LoadCore, so Load
            // followed by Save keeps these settings.
            timerFunctionInfoDto.TimerFunctionSetting = TimerFunctionSetting.ToDto();
            timerFunctionInfoDto.EnableCircular = EnableCircular;
            timerFunctionInfoDto.EnableReverse = EnableReverse;
            timerFunctionInfoDto.MinusEnableCircular = MinusEnableCircular;
            timerFunctionInfoDto.MinusEnableReverse = MinusEnableReverse;

            // The audio settings are copied as is. AudioID is written even when IsAudioPlay is
            // false.
            timerFunctionInfoDto.IsAudioPlay = IsAudioPlay;
            timerFunctionInfoDto.AudioID = AudioID;
        }
    }
}
