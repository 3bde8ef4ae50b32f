namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of NumberTypeDto; the converters map the two by member name.
    /// </summary>
    public enum NumberType
    {
        Variable,
        Constant,
        Static,
        // The timer's set values and steps start as BCD numbers (018's TimerFunctionInfo).
        BCD
    }
}
