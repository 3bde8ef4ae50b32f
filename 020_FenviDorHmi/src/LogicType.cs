namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of LogicTypeDto; the converters map the two by member name.
    /// </summary>
    public enum LogicType
    {
        AND,
        OR
    }
}
