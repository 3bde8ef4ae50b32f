/*
 * Source kind for a text's content, serialized by EnumMember string; None has integer value 2, not
 * 0, so default(TextUsingTypeDto) is TextLib.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Text
{
    [DataContract(Name = "TextUsingType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TextUsingTypeDto
    {
        [EnumMember(Value = "TextLib")] TextLib,
        [EnumMember(Value = "Tag")] Tag,
        [EnumMember(Value = "None")] None,
        [EnumMember(Value = "StringTable")] StringTable,
        [EnumMember(Value = "LocalizedLanguageList")] LocalizedLanguageList
    }
}
