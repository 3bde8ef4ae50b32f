/*
 * Whether a function value is a Constant, 0, or a Variable, 1.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchFuncValueType
    {
        Constant,

        Variable
    }
}
