/*
 * Chooses the setting key position mode: Auto, General or Assigned, each saved by name. Auto is
 * the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "SettingKeyPosition",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SettingKeyPositionDto
    {
        [EnumMember(Value = "Auto")]
        Auto,
        [EnumMember(Value = "General")]
        General,
        [EnumMember(Value = "Assigned")]
        Assigned,
    }

}
