/*
 * Names where media is read from, a URL, an IPAddress or a FlexServiceNumber, each stored by name
 * under MediaSource.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "MediaSource")]
    public enum MediaSourceDto
    {
        [EnumMember(Value = "URL")]
        URL = 0,
        [EnumMember(Value = "IPAddress")]
        IPAddress = 1,
        [EnumMember(Value = "FlexServiceNumber")]
        FlexServiceNumber = 2,
    }
}
