/*
 * Logic combinators as a data contract enum; None is 2, so default(LogicTypeDto) is AND rather
 * than None.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "LogicType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum LogicTypeDto {
        
        [EnumMember(Value = "AND")]
        AND,

        [EnumMember(Value = "OR")]
        OR,

        [EnumMember(Value = "None")]
        None

    }

}
