namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of RelationshipTypeDto; the converters map the two by member name.
    /// </summary>
    public enum RelationshipType
    {
        None,
        AND,
        OR
    }
}
