/*
 * Print color mode: Monochrome is 0, the default, and Colored is 1.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchPrintColorType
    {
        Monochrome,

        Colored
    }
}
