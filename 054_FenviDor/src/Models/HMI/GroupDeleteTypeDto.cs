/*
 * Five deletion modes as a data contract enum, each serialized under an EnumMember string equal to
 * its C# name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    /// <summary>
    /// AllDelete is 0, so it is the value that default(GroupDeleteTypeDto) and an unassigned field
    /// hold.
    /// </summary>
    [DataContract(Name = "GroupDeleteType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum GroupDeleteTypeDto {

        [EnumMember(Value = "AllDelete")]
        AllDelete,

        [EnumMember(Value = "GroupDelete")]
        GroupDelete,

        [EnumMember(Value = "SingleDelete")]
        SingleDelete,

        [EnumMember(Value = "ContinueNext")]
        ContinueNext,

        [EnumMember(Value = "ByPercentage")]
        ByPercentage

    }
}
