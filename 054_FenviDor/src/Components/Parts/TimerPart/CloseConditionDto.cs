using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// Conditions under which the timer ends.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "CloseCondition")]
    public enum CloseConditionDto
    {
        /// <summary>
        /// The Timer closes when the HMI window in which the Timer is placed is closed.
        /// </summary>
        [EnumMember(Value = "WindowsClose")]
        WindowsClose = 0,
        /// <summary>
        /// In the process of executing the timer logic, the field of the register or manipulation stops and the condition is unsatisfied.
        /// </summary>
        [EnumMember(Value = "InsufficientCondition")]
        InsufficientCondition = 1,
        /// <summary>
        /// Turn on the timer only if you need to execute 'Set Timer Device' again.
        /// </summary>
        [EnumMember(Value = "Condition")]
        Condition = 2,
        /// <summary>
        /// The frequency of the timer exceeds the preset value.
        /// </summary>
        [EnumMember(Value = "ExceedFrequency")]
        ExceedFrequency = 3,
    }
}
