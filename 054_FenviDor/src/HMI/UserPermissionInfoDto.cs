/*
 * Serializable per-user record holding a number, a name, a password, a logout time, detail text
 * and a list of permission descriptions. Its data member names are string literals.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "UserPermissionInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class UserPermissionInfoDto
    {
        [DataMember(Name = "SN", EmitDefaultValue = false)]
        public int SN { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "LogoutTime", EmitDefaultValue = false)]
        public int LogoutTime { get; set; }

        [DataMember(Name = "PermissionDetail", EmitDefaultValue = false)]
        public string PermissionDetail { get; set; }
        [DataMember(Name = "PermissionDescriptions", EmitDefaultValue = false)]
        public List<UserPermissionDescriptionInfoDto> PermissionDescriptions { get; set; }
        /// <summary>
        /// New instances start as true. False is the bool default and is not written.
        /// DataContractSerializer does not run initializers when it reads, so an absent element
        /// yields false, not true.
        /// </summary>
        [DataMember(Name = "IsFullPermission", EmitDefaultValue = false, Order = 1)]
        public bool IsFullPermission { get; set; } = true;
        /// <summary>
        /// IsFullPermission and Version both carry Order = 1, so they are written after every other
        /// member, alphabetically between themselves.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
