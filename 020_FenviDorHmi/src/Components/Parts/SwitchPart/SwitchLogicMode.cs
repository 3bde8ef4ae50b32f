namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// Logic operation on a word.
    /// </summary>
    public enum SwitchLogicMode
    {
        AND,

        OR,

        XOR,

        NOT,
        In,
        Out,
        On,
        Off
    }
}
