using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// Trigger condition allows users to operate through Bit, Word or Condition logic, depending on the set trigger condition.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TriggerMode")]
    public enum TriggerModeDto
    {
        /// <summary>
        ///Bit, Word from OFF to On, Condition from No to Yes, and Timer Trigger Start
        /// </summary>
        [EnumMember(Value = "OffToOn")]
        OffToOn = 0,
        /// <summary>
        /// Bit, Word from On to OFF, Condition from Yes to No, Timer Trigger Start
        /// </summary>
        [EnumMember(Value = "OnToOff")]
        OnToOff = 1,
        /// <summary>
        /// Bit, Word changes from OFF to On or from On to OFF, Condition status changes between Yes and No, and the trigger is started
        /// </summary>
        [EnumMember(Value = "OnOff")]
        OnOff = 2,
    }
}
