/*
 * Relationship kinds as a data contract enum, with None at 0.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "RelationshipType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum RelationshipTypeDto {

        [EnumMember(Value = "None")]
        None,

        /// <summary>
        /// AND is 1 here but 0 in LogicTypeDto, so an integer cast from that type turns AND into
        /// None.
        /// </summary>
        [EnumMember(Value = "AND")]
        AND,

        [EnumMember(Value = "OR")]
        OR,

        [EnumMember(Value = "Single")]
        Single,

        [EnumMember(Value = "BetweenOf")]
        BetweenOf,

        [EnumMember(Value = "OutOfBound")]
        OutOfBound
    }


}
