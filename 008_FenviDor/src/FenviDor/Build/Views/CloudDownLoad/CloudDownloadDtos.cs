using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// Serialized contract name and namespace must stay stable or previously saved entries fail to
    /// load.
    /// </summary>
    [DataContract(Namespace = "http://schemas.vendor.example/fs/model/1", Name = "DownloadCache")]
    public class RecentDownloadBoxDto
    {
        /// <summary>
        /// EmitDefaultValue false omits null fields, so missing values read back as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Password")]
        public string Password { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "SerialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The record kept of a device a download went to: its serial number and the password
        /// given for it, put back on the device when the dialog opens again.
        /// </summary>
        public static RecentDownloadBoxDto Create(OptionalBoxInfo box)
        {
            return new RecentDownloadBoxDto { SerialNumber = box.Box.SerialNumber, Password = box.Password };
        }
    }


    public class ServerSecurityVerifyDto
    {
        public string SerialNumber { get; set; }
        
        public string Password { get; set; }
	}

    /// <summary>
    /// Upload snapshot; Devices carries each box's serial number with its password.
    /// </summary>
    public class ServerDownloadSnapshotDto
    {
        public string Remark { get; set; }

        public string BuildId { get; set; }

        public string Version { get; set; }

        public string Project { get; set; }

        public List<ServerSecurityVerifyDto> Devices { get; set; }
    }
}
