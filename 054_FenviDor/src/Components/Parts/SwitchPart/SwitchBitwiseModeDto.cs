/*
 * Chooses Add or Subtract as the bitwise mode, stored by name. Add is the zero member and the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "SwitchBitwiseMode",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchBitwiseModeDto
    {
        [EnumMember(Value = "Add")]
        Add,
        [EnumMember(Value = "Subtract")]
        Subtract
    }


}
