/*
 * Storage locations as a data contract enum; None is 0, so an unassigned field of this type reads
 * None.
 */
using System.Runtime.Serialization;

namespace FenviDor.Mqtt {
    [DataContract(Name = "StoreType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StoreTypeDto {

        [EnumMember(Value = "None")]
        None,

        [EnumMember(Value = "Sd")]
        Sd,

        [EnumMember(Value = "Usb")]
        Usb

    }
}
