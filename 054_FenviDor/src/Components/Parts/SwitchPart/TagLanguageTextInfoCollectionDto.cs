/*
 * Declares an empty data contract with no members, so an instance serializes with no child
 * elements.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagLanguageTextInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 支持语言文字信息的列表DTO
    /// </summary>
    public class TagLanguageTextInfoCollectionDto
    {
    }
}
