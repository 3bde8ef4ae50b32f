/*
 * Chooses whether a word switch does Add or Subtract, stored by name. Add is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [DataContract(Name = "SwitchWordType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchWordTypeDto
    {
        [EnumMember(Value = "Add")]
        Add,
        [EnumMember(Value = "Subtract")]
        Subtract,
    }
}
