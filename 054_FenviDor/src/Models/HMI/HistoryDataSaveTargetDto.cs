/*
 * History save destinations as a data contract enum whose EnumMember strings match the C# names.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "HistoryDataSaveTarget", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataSaveTargetDto {

        /// <summary>
        /// UnSave is 0, so default(HistoryDataSaveTargetDto) is UnSave.
        /// </summary>
        [EnumMember(Value = "UnSave")]
        UnSave,

        [EnumMember(Value = "HMI")]
        HMI,

        [EnumMember(Value = "SD")]
        SD,

        [EnumMember(Value = "USB1")]
        USB1,

        [EnumMember(Value = "USB2")]
        USB2,

        [EnumMember(Value = "USB3")]
        USB3

    }
}
