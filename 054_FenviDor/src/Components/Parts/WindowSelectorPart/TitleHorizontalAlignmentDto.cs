using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.WindowSelectorPart
{
    /// <summary>
    /// The horizontal alignment method of the window title in the window selector.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TitleHorizontalAlignment")]
    public enum TitleHorizontalAlignmentDto
    {
        /// <summary>
        /// The layout matches the switch tag horizontal alignment, but it is a separate contract
        /// type.
        /// </summary>
        [EnumMember(Value = "Left")]
        Left = 0,
        [EnumMember(Value = "Center")]
        Center = 1,
        [EnumMember(Value = "Right")]
        Right = 2,
    }
}
