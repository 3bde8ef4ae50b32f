using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The text source type of the text in the tag input predefined label and switch general label.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TagTextSourceUsingType")]
    public enum TagTextSourceUsingTypeDto
    {
        /// <summary>
        /// Use the text in the Textlib
        /// </summary>
        [EnumMember(Value = "TextLib")]
        TextLib = 0,
        /// <summary>
        /// Use the specified Tag message
        /// </summary>
        [EnumMember(Value = "Tag")]
        Tag = 1,
        /// <summary>
        /// use no text
        /// </summary>
        [EnumMember(Value = "None")]
        None = 2,
    }
}
