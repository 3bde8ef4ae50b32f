/*
 * Describes cloud download options as a data contract, so DataContractSerializer writes it under
 * the DownloadSettings contract name and its given namespace. Every member sets EmitDefaultValue
 * to false, so false flags, a BuildRevision of 0 and the enum's default value are left out of the
 * output. An absent element reads back as that same default. No member sets Order, so elements are
 * written in alphabetical order of their data member names.
 */
using System.Runtime.Serialization;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// 云端下载参数
    /// </summary>
    [DataContract(Name = "DownloadSettings", Namespace =
        "http://schemas.torvoto.example/fs/Settings/DownloadSettings")]
    public class DownloadProjectSettingsDto
    {
        /// <summary>
        /// 下载方式
        /// </summary>
        [DataMember(Name = "Strage", EmitDefaultValue = false)]
        public DownloadStrageType Strage { get; set; }
        /// <summary>
        /// 开机清除Rw
        /// </summary>
        [DataMember(Name = "ClearRw", EmitDefaultValue = false)]
        public bool ClearRw { get; set; }
        /// <summary>
        /// 开机清除配方
        /// </summary>
        [DataMember(Name = "ClearRecipe", EmitDefaultValue = false)]
        public bool ClearRecipe { get; set; }
        /// <summary>
        /// 开机清除取样和报警（new）
        /// </summary>
        [DataMember(Name = "ClearSamplingAndAlarming", EmitDefaultValue = false)]
        public bool ClearSamplingAndAlarming { get; set; }
        /// <summary>
        /// 开机清除数据仓储
        /// </summary>
        [DataMember(Name = "ClearDataStore", EmitDefaultValue = false)]
        public bool ClearDataStore { get; set; }
        /// <summary>
        /// 清除用户登录记录
        /// </summary>
        [DataMember(Name = "ClearUser", EmitDefaultValue = false)]
        public bool ClearUser { get; set; }
        /// <summary>
        /// Rsc编译号，比较云端的内核版本是不是不一致
        /// </summary>
        [DataMember(Name = "BuildRevision", EmitDefaultValue = false)]
        public int BuildRevision { get; set; }

        /// <summary>
        /// Like the other flags, this is written as IsAutoClose only when true, and a payload
        /// without it deserializes to false.
        /// </summary>
        [DataMember(Name = "IsAutoClose", EmitDefaultValue = false)]
        public bool IsAutoClose { get; set; }
    }
}
