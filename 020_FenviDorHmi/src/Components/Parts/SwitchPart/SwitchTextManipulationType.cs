/*
 * Text edit operations: Copy, Cut, Paste and DeleteRow, numbered 0 to 3.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchTextManipulationType
    {
        Copy,

        Cut,

        Paste,

        DeleteRow
    }
}
