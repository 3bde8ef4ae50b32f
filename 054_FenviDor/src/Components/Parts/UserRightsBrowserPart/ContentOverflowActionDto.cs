using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// How to process the excessive input characters of the user browser.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "ContentOverflowAction")]
    public enum ContentOverflowActionDto
    {
        /// <summary>
        /// List forces the width of the display area with a border length and cuts out characters that exceed the length.
        /// </summary>
        [EnumMember(Value = "Cutoff")]
        Cutoff = 0,
        /// <summary>
        /// Expand the list display area box length to display the content entered.
        /// </summary>
        [EnumMember(Value = "Scroll")]
        Scroll = 1,
    }
}
