/*
 * Authorization kind, Code or Remote, stored by EnumMember string; Code is value 0 and the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "ExtendedPropertyAuthorizedType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ExtendedPropertyAuthorizedTypeDto
    {
        [EnumMember(Value = "Code")] Code,
        [EnumMember(Value = "Remote")] Remote
    }
}
