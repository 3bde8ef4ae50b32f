using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// Setting bit or word mode for Timer.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SettingBitAndWordType")]
    public enum SettingBitAndWordTypeDto
    {
        /// <summary>
        /// Sets the bit of the timer to on or off.
        /// </summary>
        [EnumMember(Value = "BitSetting")]
        BitSetting = 0,
        /// <summary>
        /// Set the timer value.
        /// </summary>
        [EnumMember(Value = "WordSetting")]
        WordSetting = 1,
    }
}
