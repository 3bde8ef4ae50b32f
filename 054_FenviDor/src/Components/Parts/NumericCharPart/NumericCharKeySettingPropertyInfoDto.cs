using FenviDor.Models.HMI;
using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件按键设置属性 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharKeySettingPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharKeySettingPropertyInfoDto
    {
        /// <summary>
        /// 键模式
        /// </summary>
        [DataMember(Name = "KeyMode", EmitDefaultValue = false)]
        public KeyModeDto KeyMode { get; set; }

        /// <summary>
        /// 位控制地址
        /// </summary>
        [DataMember(Name = "BitControlAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitControlAddress { get; set; }

        /// <summary>
        /// 设定弹出键
        /// </summary>
        [DataMember(Name = "SettingPopKey", EmitDefaultValue = false)]
        public SettingPopKeyDto SettingPopKey { get; set; }

        /// <summary>
        /// 数值键ID(读取用)
        /// </summary>
        [DataMember(Name = "KeyWindowId", EmitDefaultValue = false)]
        public Guid KeyWindowId { get; set; }

        /// <summary>
        /// 弹出键设定位置
        /// </summary>
        [DataMember(Name = "SettingKeyPosition", EmitDefaultValue = false)]
        public SettingKeyPositionDto SettingKeyPosition { get; set; }

        /// <summary>
        /// 弹出键位置
        /// </summary>
        [DataMember(Name = "KeyPopPosition", EmitDefaultValue = false)]
        public KeyPopPositionDto KeyPopPosition { get; set; }

        /// <summary>
        /// 指定键位置x
        /// </summary>
        [DataMember(Name = "AssignedXPosition", EmitDefaultValue = false)]
        public int AssignedXPosition { get; set; }

        /// <summary>
        /// 指定键位置y
        /// </summary>
        [DataMember(Name = "AssignedYPosition", EmitDefaultValue = false)]
        public int AssignedYPosition { get; set; }

        /// <summary>
        /// 是否使用顺序输入
        /// </summary>
        [DataMember(Name = "IsUseInputOrder", EmitDefaultValue = false)]
        public bool IsUseInputOrder { get; set; }

        /// <summary>
        /// 是否使用顺序之外输入
        /// </summary>
        [DataMember(Name = "IsUseNotInputOrder", EmitDefaultValue = false)]
        public bool IsUseNotInputOrder { get; set; }

        /// <summary>
        /// 输入顺序
        /// </summary>
        [DataMember(Name = "InputOrder", EmitDefaultValue = false)]
        public int InputOrder { get; set; }

        /// <summary>
        /// 是否使用分组
        /// </summary>
        [DataMember(Name = "IsUseGroup", EmitDefaultValue = false)]
        public bool IsUseGroup { get; set; }

        /// <summary>
        /// 分组
        /// </summary>
        [DataMember(Name = "Group", EmitDefaultValue = false)]
        public int Group { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        [DataMember(Name = "IsEnabled", EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }
    }
}
