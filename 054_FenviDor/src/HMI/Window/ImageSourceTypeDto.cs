/*
 * Names where an image comes from, stored under the contract name ImageSourceType with member-name
 * strings; File, at 0, is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI.Window
{
    [DataContract(Name = "ImageSourceType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ImageSourceTypeDto
    {
        [EnumMember(Value = "File")]
        File,
        [EnumMember(Value = "GraphLib")]
        GraphLib,
        [EnumMember(Value = "Texture")]
        Texture
    }
}
