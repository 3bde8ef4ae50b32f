/*
 * Holds an on/off switch with a user name and password. A false switch or a null string is left
 * out of the written XML and reads back as its default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "AccountAndPasswordInfo", Namespace = DataContractConstants.Namespace)]
    public class AccountAndPasswordInfoDto
    {
        [DataMember(Name = "UseAccountAndPwd", EmitDefaultValue = false)]
        public bool UseAccountAndPwd { get; set; }

        [DataMember(Name = "UserName", EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }
    }
}
