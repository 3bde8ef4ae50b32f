/*
 * Declares an empty data contract with no members, serialized with no child elements.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagStateInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 标签状态列表DTO
    /// </summary>
    public class TagStateInfoCollectionDto
    {
    }
}
