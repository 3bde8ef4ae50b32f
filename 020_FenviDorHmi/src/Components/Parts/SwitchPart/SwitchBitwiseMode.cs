/*
 * Two bitwise modes: Add is 0 and Subtract is 1.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchBitwiseMode
    {
        Add,

        Subtract
    }
}
