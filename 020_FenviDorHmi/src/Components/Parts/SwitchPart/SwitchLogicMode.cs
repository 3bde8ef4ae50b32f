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
        Off,
        // Read by 027's word switch page: no logic operation, so no logic value is asked for.
        Never
    }
}
