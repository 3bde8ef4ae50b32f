using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The bit functions are stored by name, for example "OnPulse". An unset field means On. The
    /// values are case-sensitive when read.
    /// </summary>
    [DataContract(Name = "SwitchBitFuncType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchBitFuncTypeDto
    {
        [EnumMember(Value = "On")]
        On,
        [EnumMember(Value = "Off")]
        Off,
        [EnumMember(Value = "Switch")]
        Switch,
        [EnumMember(Value = "Reset")]
        Reset,
        [EnumMember(Value = "OnPulse")]
        OnPulse,
        [EnumMember(Value = "OffPulse")]
        OffPulse,
        [EnumMember(Value = "Const")]
        Const
    }
}
