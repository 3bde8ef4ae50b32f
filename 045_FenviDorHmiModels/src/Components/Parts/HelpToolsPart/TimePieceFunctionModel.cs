/*
 * Holds the actions configured for a TimePiece and copies them to and from
 * TimePieceFunctionInfoDto. The actions are a buzzer with a duration, a sound, a macro, a bit
 * write and a word write to addresses, and a popup window, each paired with a Use flag. Load
 * rejects a null DTO, and LoadCore copies the flags and values, building the two address models
 * only when present. Save writes them back into a caller-supplied DTO in place. Flags and their
 * values are stored independently, so a value is kept even while its flag is off.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 报时功能模型
    /// </summary>
    [Serializable]
    public class TimePieceFunctionModel : ModelBaseModel
    {
        /// <summary>
        /// 蜂鸣器输出，是否勾选
        /// </summary>
        public bool UseBuzzer { get; set; }

        /// <summary>
        /// 蜂鸣器输出，输出时间
        /// </summary>
        public double BuzzerDuration { get; set; }

        /// <summary>
        /// 声音文件，是否勾选
        /// </summary>
        public bool UseSound { get; set; }

        /// <summary>
        /// 声音文件，所选声音的Guid
        /// </summary>
        public Guid SoundGuid { get; set; }

        /// <summary>
        /// 宏动作，是否勾选
        /// </summary>
        public bool UseTriggerMacro { get; set; }

        /// <summary>
        /// 宏动作，所选宏的GUID
        /// </summary>
        public Guid TriggerMacroGuid { get; set; }

        /// <summary>
        /// 位信号通知，是否勾选
        /// </summary>
        public bool UseNotifyBit { get; set; }

        /// <summary>
        /// 位信号通知地址
        /// </summary>
        public AddressModel NotifyBitAddress { get; set; }

        /// <summary>
        /// 位开关值
        /// </summary>
        public BitValue BitValue { get; set; }

        /// <summary>
        /// 字信号通知，是否勾选
        /// </summary>
        public bool UseNotifyWord { get; set; }

        /// <summary>
        /// 字信号通知地址
        /// </summary>
        public AddressModel NotifyWordAddress { get; set; }

        /// <summary>
        /// 字数据
        /// </summary>
        public double WordValue { get; set; }

        /// <summary>
        /// 弹出窗口输出，是否勾选
        /// </summary>
        public bool UsePopupWindow { get; set; }

        /// <summary>
        /// 弹出窗口输出，所选窗口ID
        /// </summary>
        public Guid PopupWindowGuid { get; set; }

        /// <summary>
        /// Loads the specified time piece function information dto.
        /// </summary>
        /// <param name="timePieceFunctionInfoDto">The time piece function information dto.</param>
        /// <returns>加载的对象</returns>
        [NotNull]
        public static TimePieceFunctionModel Load(TimePieceFunctionInfoDto timePieceFunctionInfoDto)
        {
            // A null DTO fails immediately with ArgumentNullException naming the parameter, before
            // any instance is created.
            if (timePieceFunctionInfoDto == null)
            {
                throw new ArgumentNullException("timePieceFunctionInfoDto");
            }

            var timePieceFunctionModel = new TimePieceFunctionModel();
            timePieceFunctionModel.LoadCore(timePieceFunctionInfoDto);
            return timePieceFunctionModel;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="timePieceFunctionInfoDto">The time piece function information dto.</param>
        private void LoadCore(TimePieceFunctionInfoDto timePieceFunctionInfoDto)
        {
            // Flags and their values are copied side by side without cross-checks. For example,
            // UseBuzzer false with BuzzerDuration 2.5 loads both exactly as given.
            UseBuzzer = timePieceFunctionInfoDto.UseBuzzer;
            BuzzerDuration = timePieceFunctionInfoDto.BuzzerDuration;
            UseSound = timePieceFunctionInfoDto.UseSound;
            // Sound, macro and popup selections are held only as Guid references; this class does
            // not check that anything with that Guid exists.
            SoundGuid = timePieceFunctionInfoDto.SoundGuid;
            UseTriggerMacro = timePieceFunctionInfoDto.UseTriggerMacro;
            TriggerMacroGuid = timePieceFunctionInfoDto.TriggerMacroGuid;
            UseNotifyBit = timePieceFunctionInfoDto.UseNotifyBit;
            // The bit notify address is optional: a DTO without one leaves NotifyBitAddress null
            // even when UseNotifyBit is true.
            if (timePieceFunctionInfoDto.NotifyBitAddress != null)
            {
                NotifyBitAddress = AddressModel.Load(timePieceFunctionInfoDto.NotifyBitAddress);
            }
            // The bit value is the only member here that goes through a FromDto conversion; Save
            // reverses it with ToDto.
            BitValue = timePieceFunctionInfoDto.BitValue.FromDto();
            UseNotifyWord = timePieceFunctionInfoDto.UseNotifyWord;
            // The word notify address is handled the same way, and WordValue is copied as a double
            // independent of whether an address exists.
            if (timePieceFunctionInfoDto.NotifyWordAddress != null)
            {
                NotifyWordAddress = AddressModel.Load(timePieceFunctionInfoDto.NotifyWordAddress);
            }
            WordValue = timePieceFunctionInfoDto.WordValue;
            UsePopupWindow = timePieceFunctionInfoDto.UsePopupWindow;
            PopupWindowGuid = timePieceFunctionInfoDto.PopupWindowGuid;
        }

        /// <summary>
        /// Saves the specified time piece function information dto.
        /// </summary>
        /// <param name="timePieceFunctionInfoDto">The time piece function information dto.</param>
        /// <exception cref="System.ArgumentNullException">timePieceFunctionInfoDto</exception>
        public void Save(TimePieceFunctionInfoDto timePieceFunctionInfoDto)
        {
            if (timePieceFunctionInfoDto == null)
            {
                throw new ArgumentNullException("timePieceFunctionInfoDto");
            }
            // Scalar members are written in the same order that LoadCore reads them, so the two
            // methods can be compared line by line when a member is added.
            timePieceFunctionInfoDto.UseBuzzer = UseBuzzer;
            timePieceFunctionInfoDto.BuzzerDuration = BuzzerDuration;
            timePieceFunctionInfoDto.UseSound = UseSound;
            timePieceFunctionInfoDto.SoundGuid = SoundGuid;
            timePieceFunctionInfoDto.UseTriggerMacro = UseTriggerMacro;
            timePieceFunctionInfoDto.TriggerMacroGuid = TriggerMacroGuid;
            timePieceFunctionInfoDto.UseNotifyBit = UseNotifyBit;
            // When the model has a bit address, it is saved into the DTO's address, and a new
            // AddressInfoDto is created first if the DTO had none. A null model address leaves the
            // DTO's previous address in place.
            if (NotifyBitAddress != null)
            {
                if (timePieceFunctionInfoDto.NotifyBitAddress == null)
                {
                    timePieceFunctionInfoDto.NotifyBitAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                NotifyBitAddress.Save(timePieceFunctionInfoDto.NotifyBitAddress);
            }
            timePieceFunctionInfoDto.BitValue = BitValue.ToDto();
            timePieceFunctionInfoDto.UseNotifyWord = UseNotifyWord;
            // The word address uses the same create-if-missing then save-in-place step, so its old
            // DTO value also survives when the model's address is null.
            if (NotifyWordAddress != null)
            {
                if (timePieceFunctionInfoDto.NotifyWordAddress == null)
                {
                    timePieceFunctionInfoDto.NotifyWordAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                NotifyWordAddress.Save(timePieceFunctionInfoDto.NotifyWordAddress);
            }
            timePieceFunctionInfoDto.WordValue = WordValue;
            timePieceFunctionInfoDto.UsePopupWindow = UsePopupWindow;
            timePieceFunctionInfoDto.PopupWindowGuid = PopupWindowGuid;
        }
    }
}
