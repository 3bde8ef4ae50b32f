/*
 * Converts relationship kinds between RelationshipType and RelationshipTypeDto in both directions,
 * mapping None, AND, OR, Single, BetweenOf and OutOfBound each to the member of the same name.
 * Since the switches match by name, reordering the members of either enum does not change the
 * result.
 */
namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    public static class RelationshipTypeExtension
    {
        /// <summary>
        /// A model value converted here and back through FromDto returns to itself for all six
        /// members.
        /// </summary>
        public static RelationshipTypeDto ToDto(this RelationshipType relationshipType)
        {
            switch (relationshipType) {
                case RelationshipType.None:
                    return RelationshipTypeDto.None;

                case RelationshipType.AND:
                    return RelationshipTypeDto.AND;

                case RelationshipType.OR:
                    return RelationshipTypeDto.OR;

                case RelationshipType.Single:
                    return RelationshipTypeDto.Single;

                case RelationshipType.BetweenOf:
                    return RelationshipTypeDto.BetweenOf;

                case RelationshipType.OutOfBound:
                    return RelationshipTypeDto.OutOfBound;

                default:
                    // An undefined model value, for example an integer cast to the enum, throws
                    // with the enum's full type name and that number in the message instead of
                    // mapping to None.
                    throw new InvalidCastException("unknown type:" + relationshipType.GetType() + "." + relationshipType.ToString());
            }
        }

        /// <summary>
        /// Mirrors ToDto case for case; a member added to either enum needs a case in both methods.
        /// </summary>
        public static RelationshipType FromDto(this RelationshipTypeDto relationshipTypeDto)
        {
            switch (relationshipTypeDto) {
                case RelationshipTypeDto.None:
                    return RelationshipType.None;

                case RelationshipTypeDto.AND:
                    return RelationshipType.AND;

                case RelationshipTypeDto.OR:
                    return RelationshipType.OR;

                case RelationshipTypeDto.Single:
                    return RelationshipType.Single;

                case RelationshipTypeDto.BetweenOf:
                    return RelationshipType.BetweenOf;

                case RelationshipTypeDto.OutOfBound:
                    return RelationshipType.OutOfBound;

                default:
                    // Reached by any value cast from an integer outside the members above.
                    throw new InvalidCastException("unknown type:" + relationshipTypeDto.GetType() + "." + relationshipTypeDto.ToString());
            }
        }
    }
}
