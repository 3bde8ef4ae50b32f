/*
 * Holds one set of actions a plan task performs: a power-on flag, a bit write, a value write,
 * buzzer, audio, macro and pop-up window. PlanTaskModel keeps one set for the start and one for
 * the end. Load builds a fresh model from a PlanTaskExcuteInfoDto. Save writes into a DTO the
 * caller supplies and creates nested address and data DTOs only when needed. The explicit
 * interface members expose the addresses as IWritableAddress and the setting value as IDataModel,
 * which is how the checker and location manager read them.
 */
using System;
using System.Globalization;
using Torvoto.Annotations;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    [Serializable]
    public class PlanTaskExcuteModel : ModelBaseModel, IPlanTaskExcuteModel
    {
        //当系统开机时
        public bool ExecuteOnPowerOn { get; set; }

        //当计划任务执行时，将某一按键位状态生校为指定状态
        public bool IsSetBit { get; set; }
        public bool BitValue { get; set; }
        public AddressModel BitAddress { get; set; }

        // 当计划任务执行时，将指定值写入某一地址
        public bool IsSetByte { get; set; }
        public AddressModel ByteAddress { get; set; }
        /// <summary>
        /// The value written to ByteAddress. The location manager resolves it only while IsSetByte
        /// is on.
        /// </summary>
        public DataModel SettingValue { get; set; }

        // 当计划任务执行时，过声器发出提示音
        public bool IsUseBuzzer { get; set; }
        /// <summary>
        /// Stored in the DTO as text in BuzzerTimeData. It is parsed with the invariant culture in
        /// LoadCore and formatted the same way in Save.
        /// </summary>
        public double BuzzerTime { get; set; }

        // 当计划任务执行时，播放预定义的声音文件
        public bool IsUseAudio { get; set; }
        public Guid AudioID { get; set; }

        // 当计划任务执行时，执行预定义的宏命令
        public bool IsUseMacro { get; set; }
        public Guid MacroID { get; set; }

        // 当计划任务执行时，显示预定义的画面
        public bool IsUsePopWindow { get; set; }
        public Guid WindowId { get; set; }

        #region IPlanTaskExcuteModel 成员

        IWritableAddress IPlanTaskExcuteModel.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress IPlanTaskExcuteModel.ByteAddress
        {
            get { return ByteAddress; }
        }

        IDataModel IPlanTaskExcuteModel.SettingValue
        {
            get { return SettingValue; }
        }
        #endregion

        /// <summary>
        /// Throws on a null DTO and otherwise returns a new, fully loaded instance.
        /// </summary>
        [NotNull]
        public static PlanTaskExcuteModel Load(PlanTaskExcuteInfoDto planTaskExcuteInfoDto)
        {
            if (planTaskExcuteInfoDto == null)
            {
                throw new ArgumentNullException("planTaskExcuteInfoDto");
            }

            var model = new PlanTaskExcuteModel();
            model.LoadCore(planTaskExcuteInfoDto);
            return model;
        }

        private void LoadCore(PlanTaskExcuteInfoDto planTaskExcuteInfoDto)
        {
            ExecuteOnPowerOn = planTaskExcuteInfoDto.ExecuteOnPowerOn;
            IsSetBit = planTaskExcuteInfoDto.IsSetBit;
            BitValue = planTaskExcuteInfoDto.BitValue;
            // A null nested DTO leaves BitAddress null instead of creating an empty address.
            // ByteAddress and SettingValue behave the same way.
            if (planTaskExcuteInfoDto.BitAddress != null)
            {
                BitAddress = AddressModel.Load(planTaskExcuteInfoDto.BitAddress);
            }

            IsSetByte = planTaskExcuteInfoDto.IsSetByte;
            if (planTaskExcuteInfoDto.ByteAddress != null)
            {
                ByteAddress = AddressModel.Load(planTaskExcuteInfoDto.ByteAddress);
            }

            if (planTaskExcuteInfoDto.SettingValue != null)
            {
                SettingValue = DataModel.Load(planTaskExcuteInfoDto.SettingValue);
            }

            IsUseBuzzer = planTaskExcuteInfoDto.IsUseBuzzer;

            double buzzerTime;
            // Invariant culture with Float and AllowThousands: "1,500.5" parses to 1500.5 and
            // "1.5e2" to 150, whatever the machine's locale. If parsing fails, including for a
            // null string, BuzzerTime stays 0 on a model made by Load.
            if (double.TryParse(planTaskExcuteInfoDto.BuzzerTimeData, NumberStyles.Float | NumberStyles.AllowThousands,
                                CultureInfo.InvariantCulture, out buzzerTime))
            {
                BuzzerTime = buzzerTime;
            }

            IsUseAudio = planTaskExcuteInfoDto.IsUseAudio;
            AudioID = planTaskExcuteInfoDto.AudioID;

            IsUseMacro = planTaskExcuteInfoDto.IsUseMacro;
            MacroID = planTaskExcuteInfoDto.MacroID;

            IsUsePopWindow = planTaskExcuteInfoDto.IsUsePopWindow;
            WindowId = planTaskExcuteInfoDto.WindowId;
        }

        public void Save(PlanTaskExcuteInfoDto planTaskExcuteInfoDto)
        {
            if (planTaskExcuteInfoDto == null)
            {
                throw new ArgumentNullException("planTaskExcuteInfoDto");
            }

            planTaskExcuteInfoDto.ExecuteOnPowerOn = ExecuteOnPowerOn;
            planTaskExcuteInfoDto.IsSetBit = IsSetBit;
            planTaskExcuteInfoDto.BitValue = BitValue;
            // Nested DTOs are created only when the model has something to write. If BitAddress is
            // null, whatever BitAddress the passed DTO already had stays in place; ByteAddress and
            // SettingValue work the same way.
            if (BitAddress != null)
            {
                if (planTaskExcuteInfoDto.BitAddress == null)
                {
                    planTaskExcuteInfoDto.BitAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                BitAddress.Save(planTaskExcuteInfoDto.BitAddress);
            }

            planTaskExcuteInfoDto.IsSetByte = IsSetByte;
            if (ByteAddress != null)
            {
                if (planTaskExcuteInfoDto.ByteAddress == null)
                {
                    planTaskExcuteInfoDto.ByteAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                ByteAddress.Save(planTaskExcuteInfoDto.ByteAddress);
            }

            if (SettingValue != null)
            {
                if (planTaskExcuteInfoDto.SettingValue == null)
                {
                    planTaskExcuteInfoDto.SettingValue = new FenviDor.Models.HMI.DataInfoDto();
                }

                SettingValue.Save(planTaskExcuteInfoDto.SettingValue);
            }

            planTaskExcuteInfoDto.IsUseBuzzer = IsUseBuzzer;
            // Written with the invariant culture so that LoadCore reads it back. For example,
            // 1500.5 becomes "1500.5", with no thousands separator.
            planTaskExcuteInfoDto.BuzzerTimeData = BuzzerTime.ToString(CultureInfo.InvariantCulture);

            planTaskExcuteInfoDto.IsUseAudio = IsUseAudio;
            planTaskExcuteInfoDto.AudioID = AudioID;

            planTaskExcuteInfoDto.IsUseMacro = IsUseMacro;
            planTaskExcuteInfoDto.MacroID = MacroID;

            planTaskExcuteInfoDto.IsUsePopWindow = IsUsePopWindow;
            planTaskExcuteInfoDto.WindowId = WindowId;
        }
    }
}
