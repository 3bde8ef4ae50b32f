/*
 * Data contract named UserPermissionInfoCollection with no members, so it serializes with no child
 * elements.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "UserPermissionInfoCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class UserPermissionInfoCollectionDto
    {
    }
}
