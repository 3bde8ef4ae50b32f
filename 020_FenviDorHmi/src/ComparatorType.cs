namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of ComparatorTypeDto; the converters map the two by member name.
    /// </summary>
    public enum ComparatorType
    {
        Less,
        Greater,
        LessOrEqual,
        GreaterOrEqual,
        Equal,
        NotEqual
    }
}
