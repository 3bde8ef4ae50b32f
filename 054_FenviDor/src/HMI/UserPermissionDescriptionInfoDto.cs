/*
 * Serializable pair of a permission number and its description. Number 0 and a null description
 * are omitted from the output.
 */
using System.Runtime.Serialization;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "UserPermissionDescriptionInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class UserPermissionDescriptionInfoDto
    {
        [DataMember(Name = Name.UserPermissionDescriptionInfo.SN, EmitDefaultValue = false)]
        public int SN { get; set; }

        [DataMember(Name = Name.Shared.Description, EmitDefaultValue = false)]
        public string Description { get; set; }
    }
}
