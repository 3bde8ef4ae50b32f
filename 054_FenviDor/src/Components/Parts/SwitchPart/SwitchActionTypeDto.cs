using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The action kinds are stored by name. A field left unset means KeyDown, the zero member.
    /// Inserting members is harmless because files match by text, but renaming any value breaks
    /// older projects.
    /// </summary>
    [DataContract(Name = "SwitchActionType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchActionTypeDto
    {
        [EnumMember(Value = "KeyDown")]
        KeyDown,
        [EnumMember(Value = "KeyUp")]
        KeyUp,
        [EnumMember(Value = "DoubleClick")]
        DoubleClick,
        [EnumMember(Value = "SlideUp")]
        SlideUp,
        [EnumMember(Value = "SlideDown")]
        SlideDown,
        [EnumMember(Value = "SlideLeft")]
        SlideLeft,
        [EnumMember(Value = "SlideRight")]
        SlideRight,
        [EnumMember(Value = "SlideClockwise")]
        SlideClockwise,
        [EnumMember(Value = "SlideAnticlockwise")]
        SlideAnticlockwise,
        [EnumMember(Value = "ConstSet")]
        ConstSet,
        [EnumMember(Value = "Quit")]
        Quit
    }
}
