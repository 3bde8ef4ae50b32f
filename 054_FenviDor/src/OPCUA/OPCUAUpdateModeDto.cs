/*
 * Read and subscribe update modes as a data contract enum whose contract name, unlike the others
 * here, keeps the Dto suffix.
 */
using System.Runtime.Serialization;

namespace FenviDor.OPCUA {

    [DataContract(Name = "OPCUAUpdateModeDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum OPCUAUpdateModeDto {

        [EnumMember(Value = "ReadMode")]
        ReadMode,

        [EnumMember(Value = "SubscribeMode")]
        SubscribeMode

    }
}
