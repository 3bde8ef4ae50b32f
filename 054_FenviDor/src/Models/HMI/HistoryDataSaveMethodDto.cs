/*
 * History save methods as a data contract enum; every member serializes under an EnumMember string
 * equal to its name, including the underscore in EveryTime_RenameHistory.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "HistoryDataSaveMethod", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataSaveMethodDto {

        [EnumMember(Value = "EveryDay")]
        EveryDay,

        [EnumMember(Value = "SingleFile")]
        SingleFile,

        [EnumMember(Value = "Custom")]
        Custom,

        /// <summary>
        /// Auto and the members after it continue the implicit numbering, 3 through 8.
        /// </summary>
        [EnumMember(Value = "Auto")]
        Auto,
        [EnumMember(Value = "AppendCSVFile")]
        AppendCSVFile,
        [EnumMember(Value = "Once")]
        Once,
        [EnumMember(Value = "Overwrite")]
        Overwrite,
        [EnumMember(Value = "Additional")]
        Additional,
        [EnumMember(Value = "EveryTime_RenameHistory")]
        EveryTime_RenameHistory

    }

}
