/*
 * Byte order setting, stored by its name string; LowFirst is value 0, so it is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "ByteOrderType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ByteOrderTypeDto
    {
        [EnumMember(Value = "LowFirst")] LowFirst,
        [EnumMember(Value = "HighFirst")] HighFirst
    }
}
