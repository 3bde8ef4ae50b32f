/*
 * Access directions as a data contract enum; Read is 0 and the default, and ReadAndWrite is 2.
 */
using System.Runtime.Serialization;

namespace FenviDor.Mqtt {

    [DataContract(Name = "ReadAndWriteType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ReadAndWriteTypeDto {

        [EnumMember(Value = "Read")]
        Read,

        [EnumMember(Value = "Write")]
        Write,

        [EnumMember(Value = "ReadAndWrite")]
        ReadAndWrite

    }
}
