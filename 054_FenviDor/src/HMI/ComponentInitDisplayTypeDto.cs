/*
 * Initial display behavior for a component, serialized by string; NeverDisplay is 0 and the
 * default, DisplayFirstStatus 1 and DisplayZero 2.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "ComponentInitDisplayType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ComponentInitDisplayTypeDto
    {
        [EnumMember(Value = "NeverDisplay")] NeverDisplay,
        [EnumMember(Value = "DisplayFirstStatus")] DisplayFirstStatus,
        [EnumMember(Value = "DisplayZero")] DisplayZero
    }
}
