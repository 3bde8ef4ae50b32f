namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of NumberTypeDto; the converters map the two by member name.
    /// </summary>
    public enum NumberType
    {
        Variable,
        Constant,
        Static
    }
}
