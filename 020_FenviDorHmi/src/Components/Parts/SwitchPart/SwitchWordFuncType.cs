/*
 * Twelve word functions, numbered from Add at 0 to AssignMinus at 11; Logic is 7.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchWordFuncType
    {
        Add,

        Subtract,

        Increase,

        Decrease,

        Constant,

        ASCII,

        Bitwise,

        Logic,
        AddrCompare,
        BitScale,
        AssignPlus,
        AssignMinus
    }
}
