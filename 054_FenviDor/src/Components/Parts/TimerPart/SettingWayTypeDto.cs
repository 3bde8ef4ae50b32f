using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// How is Timer's "Setting Bit or Word" different.
    /// If it is Set Bit :
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SettingWayType")]
    public enum SettingWayTypeDto
    {
        /// <summary>
        /// specifies the time through the setting parameter Time, and if the time is up, the set bit is on
        /// The time arrives and return to the previous time
        /// </summary>
        [EnumMember(Value = "SetON")]
        SetON = 0,
        /// <summary>
        /// Specifies the time through the setting parameter Time, and if the time is up, the setting bit is off
        /// The time arrives and return to the previous time
        /// </summary>
        [EnumMember(Value = "SetOFF")]
        SetOFF = 1,
        /// <summary>
        /// Through the setting parameter Time and OnOffTime, specify the Set Bit interval time, and constantly switch between OnOffTime, until the time is up, the timer stops
        /// Does not return to the previous time. Both OnOffTime and Time can only use Timer Value.
        /// </summary>
        [EnumMember(Value = "CycleSwitch")]
        CycleSwitch = 2,
    }
}
