/*
 * Text source for a single selector, TextLib or Tag, with the same strings and order as the first
 * two TextUsingTypeDto members.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "SingleSelectorTextSourceType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SingleSelectorTextSourceTypeDto
    {
        [EnumMember(Value = "TextLib")] TextLib,
        [EnumMember(Value = "Tag")] Tag
    }
}
