/*
 * History save limit kinds as a data contract enum with implicit values 0 to 3, where Days comes
 * first and is therefore the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "HistoryDataSaveLimitType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataSaveLimitTypeDto {

        [EnumMember(Value = "Days")]
        Days,

        [EnumMember(Value = "Items")]
        Items,

        [EnumMember(Value = "FreeSpace")]
        FreeSpace,

        [EnumMember(Value = "All")]
        All

    }

}
