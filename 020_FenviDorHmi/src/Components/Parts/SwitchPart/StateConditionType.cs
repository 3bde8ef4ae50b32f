/*
 * How a state condition is expressed: Range is 0, then Bit, then OnLine.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum StateConditionType
    {
        Range,

        Bit,

        OnLine
    }
}
