using System.Runtime.Serialization;

namespace FenviDor.AddrMap
{
    /// <summary>
    /// 读写方式
    /// </summary>
    [DataContract(Name = "ReadWriteType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ReadWriteTypeDto
    {
        /// <summary>
        /// 读写
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "ReadAndWrite")]
        ReadAndWrite,
        /// <summary>
        /// 只读
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Read")]
        Read,
    }
}
