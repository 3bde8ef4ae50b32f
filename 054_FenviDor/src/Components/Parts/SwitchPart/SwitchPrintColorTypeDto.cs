using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Designated set color or black and white.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchPrintColorType")]
    public enum SwitchPrintColorTypeDto
    {
        /// <summary>
        /// Monochrome is 0, so it is the default when nothing is stored.
        /// </summary>
        [EnumMember(Value = "Monochrome")]
        Monochrome = 0,
        [EnumMember(Value = "Colored")]
        Colored = 1,
    }
}
