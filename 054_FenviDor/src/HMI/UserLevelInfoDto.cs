/*
 * Serializable record of a level number, a password string and a description. Level 0 and null
 * strings are left out of the output, so they read back as 0 and null.
 */
using System.Runtime.Serialization;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "UserLevelInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class UserLevelInfoDto
    {
        [DataMember(Name = Name.UserInfo.Level, EmitDefaultValue = false)]
        public int Level { get; set; }

        [DataMember(Name = Name.UserInfo.Password, EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = Name.Shared.Description, EmitDefaultValue = false)]
        public string Description { get; set; }
    }
}
