/*
 * Holds a No or Yes choice for the setting pop key. The zero member, and so the default, is No.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart

{
    [DataContract(Name = "SettingPopKey",
        Namespace = "http://schemas.designer.example/model/1")]
  public enum SettingPopKeyDto
    {
        [EnumMember(Value = "No")]
        No,
        [EnumMember(Value = "Yes")]
        Yes,
    }
}
