/*
 * Pairs a password string with an IsUse flag; both are omitted on write when null or false.
 */
using System.Runtime.Serialization;

namespace FenviDor.Project
{
    [DataContract(Name = "PasswordInfo", Namespace = DataContractConstants.Namespace)]
    public class PasswordInfoDto
    {
        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }
    }
}
