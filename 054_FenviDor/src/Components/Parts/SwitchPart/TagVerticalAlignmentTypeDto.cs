using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The vertical alignment method of the common label in the switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TagVerticalAlignmentType")]
    public enum TagVerticalAlignmentTypeDto
    {
        /// <summary>
        /// Same numbering as the horizontal tag alignment: Center is 1 and the far edge is 2.
        /// </summary>
        [EnumMember(Value = "Top")]
        Top = 0,
        [EnumMember(Value = "Center")]
        Center = 1,
        [EnumMember(Value = "Bottom")]
        Bottom = 2,
    }
}
