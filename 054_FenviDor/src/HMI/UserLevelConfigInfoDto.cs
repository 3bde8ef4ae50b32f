/*
 * Root contract holding a list of user level entries, built on XmlFileModelBaseDto. A null list is
 * omitted when written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [DataContract(Name = "UserLevelConfigInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class UserLevelConfigInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = Name.UserInfo.UserLevelInfos, EmitDefaultValue = false)]
        public List<UserLevelInfoDto> UserLevelInfos { get; set; }
    }
}
