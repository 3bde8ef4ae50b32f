/*
 * Chooses between the TouchControl and BitControl key modes, stored by those names. An unset field
 * means TouchControl.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "KeyMode",
        Namespace = "http://schemas.designer.example/model/1")]
   public enum KeyModeDto
    {
        [EnumMember(Value = "TouchControl")]
        TouchControl,
        [EnumMember(Value = "BitControl")]
        BitControl,
    }
}
