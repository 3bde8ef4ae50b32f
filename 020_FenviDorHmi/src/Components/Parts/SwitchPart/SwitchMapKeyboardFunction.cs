/*
 * Six mapped keyboard functions, from Forward at 0 to Return at 5.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchMapKeyboardFunction
    {
        Forward,

        Backward,

        Upward,

        Downward,

        Cancel,

        Return
    }
}
