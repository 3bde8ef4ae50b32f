namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of LogicTypeDto; the converters map the two by member name.
    /// </summary>
    public enum LogicType
    {
        AND,
        OR,
        // The "no logic" first entry of 004's GraphicsVisibilityConditionInfo list.
        None
    }
}
