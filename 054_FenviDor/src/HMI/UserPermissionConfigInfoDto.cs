/*
 * Root contract built on XmlFileModelBaseDto, holding a per-user permission list, two flags and a
 * command operation address. Every member is omitted when false or null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    [DataContract(Name = "UserPermissionConfigInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class UserPermissionConfigInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = Name.UserInfo.UserPermissionInfos, EmitDefaultValue = false)]
        public List<UserPermissionInfoDto> UserPermissionInfos { get; set; }

        [DataMember(Name = Name.UserPermissionConfigInfo.EnableCommandOperation, EmitDefaultValue = false)]
        public bool EnableCommandOperation { get; set; }

        /// <summary>
        /// The flag is only stored here. Nothing in this class encodes or decodes Password values,
        /// and false is omitted when written.
        /// </summary>
        [DataMember(Name = Name.UserPermissionConfigInfo.PasswordWithoutEncode, EmitDefaultValue = false)]
        public bool PasswordWithoutEncode { get; set; }

        [DataMember(Name = Name.UserPermissionConfigInfo.CommandOperationAddress, EmitDefaultValue = false)]
        public AddressInfoDto CommandOperationAddress { get; set; }
    }
}
