/*
 * Chooses Horizontal or Vertical orientation for printing, stored by name, so zero, the default,
 * means Horizontal.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The orientation of the print printer.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchPrintOrientation")]
    public enum SwitchPrintOrientationDto
    {
        [EnumMember(Value = "Horizontal")]
        Horizontal = 0,
        [EnumMember(Value = "Vertical")]
        Vertical = 1,
    }
}
