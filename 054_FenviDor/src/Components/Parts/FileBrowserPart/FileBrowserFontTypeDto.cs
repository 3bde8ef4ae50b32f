/*
 * Picks a bitmap or vector font for the file browser. The contract name keeps its Dto suffix, and
 * that text is the stored type name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    [DataContract(Name = "FileBrowserFontTypeDto",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum FileBrowserFontTypeDto
    {
        [EnumMember(Value = "BitmapFont")]
        BitmapFont,
        [EnumMember(Value = "VectorFont")]
        VectorFont,
    }
}
