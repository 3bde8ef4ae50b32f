using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// The setting operation of the timer is controlled by Trigger Condition.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TriggerCondition")]
    public enum TriggerConditionDto
    {
        /// <summary>
        /// Bit control.
        /// </summary>
        [EnumMember(Value = "BitStatus")]
        BitStatus = 0,
        /// <summary>
        /// Word control.
        /// </summary>
        [EnumMember(Value = "WordValue")]
        WordValue = 1,
        /// <summary>
        /// Condition control.
        /// </summary>
        [EnumMember(Value = "Condition")]
        Condition = 2,
        /// <summary>
        /// The HMI window in which the timer is placed is turned on.
        /// </summary>
        [EnumMember(Value = "WindowsOpened")]
        WindowsOpened = 3,
        /// <summary>
        /// The HMI window in which the timer is placed is closed.
        /// </summary>
        [EnumMember(Value = "WindowsClosed")]
        WindowsClosed = 4,
    }
}
