namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of RelationshipTypeDto; the converters map the two by member name.
    /// </summary>
    public enum RelationshipType
    {
        None,
        AND,
        OR,
        // Read by 004's WordConditionInfo (one value, between two, outside two).
        Single,
        BetweenOf,
        OutOfBound
    }
}
