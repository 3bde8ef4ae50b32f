/*
 * Text selection end point: Begin is 0 and End is 1.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchTextSelectionType
    {
        Begin,

        End
    }
}
