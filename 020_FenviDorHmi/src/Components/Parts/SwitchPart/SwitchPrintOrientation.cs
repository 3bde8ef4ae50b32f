/*
 * Print orientation: Horizontal is 0, the default, and Vertical is 1.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchPrintOrientation
    {
        Horizontal,

        Vertical
    }
}
