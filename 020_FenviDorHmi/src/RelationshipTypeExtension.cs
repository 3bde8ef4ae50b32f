namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    /// <summary>
    /// Keeps None in both directions so that "no relationship" survives a round trip. Adding a
    /// member without cases on both sides makes the conversion throw.
    /// </summary>
    public static class RelationshipTypeExtension
    {
        public static RelationshipTypeDto ToDto(this RelationshipType relationshipType)
        {
            switch (relationshipType) {
                case RelationshipType.None:
                    return RelationshipTypeDto.None;

                case RelationshipType.AND:
                    return RelationshipTypeDto.AND;

                case RelationshipType.OR:
                    return RelationshipTypeDto.OR;

                default:
                    throw new InvalidCastException("unknown type:" + relationshipType.GetType() + "." + relationshipType.ToString());
            }
        }

        public static RelationshipType FromDto(this RelationshipTypeDto relationshipTypeDto)
        {
            switch (relationshipTypeDto) {
                case RelationshipTypeDto.None:
                    return RelationshipType.None;

                case RelationshipTypeDto.AND:
                    return RelationshipType.AND;

                case RelationshipTypeDto.OR:
                    return RelationshipType.OR;

                default:
                    // Reached by any value cast from an integer outside None, AND and OR.
                    throw new InvalidCastException("unknown type:" + relationshipTypeDto.GetType() + "." + relationshipTypeDto.ToString());
            }
        }
    }
}
