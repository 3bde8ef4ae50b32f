using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 存储类型
    /// </summary>
    [DataContract(Name = "StorageType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StorageTypeDto
    {
        /// <summary>
        /// HMI
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "HMI")]
        HMI,
        /// <summary>
        /// SD
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SD")]
        SD,
        /// <summary>
        /// USB1
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "USB1")]
        USB1,
        /// <summary>
        /// USB2
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "USB2")]
        USB2,
    }
}
