/*
 * Two cache actions for history data, serialized by EnumMember string; DeleteOldRecord is 0 and
 * therefore the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "HistoryDataCacheAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataCacheActionDto {

        [EnumMember(Value = "DeleteOldRecord")]
        DeleteOldRecord,

        [EnumMember(Value = "Discard")]
        Discard

    }
}
