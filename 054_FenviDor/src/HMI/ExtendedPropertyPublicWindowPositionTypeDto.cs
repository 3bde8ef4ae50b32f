/*
 * Position choice for a public window, Up or Down; Up is 0 and the default, each stored by name.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "ExtendedPropertyPublicWindowPositionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ExtendedPropertyPublicWindowPositionTypeDto
    {
        [EnumMember(Value = "Up")] Up,
        [EnumMember(Value = "Down")] Down
    }
}
