/*
 * Picture origin kinds as a data contract enum; None is 0, so an unassigned field of this type
 * reads None.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "PictureOriginType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PictureOriginTypeDto {

        [EnumMember(Value = "None")]
        None,

        [EnumMember(Value = "File")]
        File,

        [EnumMember(Value = "GraphicsLibrary")]
        GraphicsLibrary

    }
}
