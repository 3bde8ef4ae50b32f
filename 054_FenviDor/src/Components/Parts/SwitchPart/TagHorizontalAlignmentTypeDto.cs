using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The horizontal alignment method of the common label in the switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TagHorizontalAlignmentType")]
    public enum TagHorizontalAlignmentTypeDto
    {
        /// <summary>
        /// Left is 0, while the vertical enum puts Top at 0; Center is 1 in both.
        /// </summary>
        [EnumMember(Value = "Left")]
        Left = 0,
        [EnumMember(Value = "Center")]
        Center = 1,
        [EnumMember(Value = "Right")]
        Right = 2,
    }
}
