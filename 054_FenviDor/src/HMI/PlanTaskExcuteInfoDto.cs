using System;
using System.Runtime.Serialization;
using FenviDor.Models;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// 定时任务执行信息
    /// </summary>
    [DataContract(Name = "PlanTaskExcuteInfo", Namespace = DataContractConstants.Namespace)]
    public class PlanTaskExcuteInfoDto
    {
        /// <summary>
        /// 上电时执行
        /// </summary>
        [DataMember(Name = "ExecuteOnPowerOn", EmitDefaultValue = false)]
        public bool ExecuteOnPowerOn { get; set; }

        /// <summary>
        /// 是否设置位地址
        /// </summary>
        [DataMember(Name = "IsSetBit", EmitDefaultValue = false)]
        public bool IsSetBit { get; set; }

        /// <summary>
        /// 设置位地址的值
        /// </summary>
        [DataMember(Name = "BitValue", EmitDefaultValue = false)]
        public bool BitValue { get; set; }

        /// <summary>
        /// 被设置的位地址
        /// </summary>
        [DataMember(Name = "BitAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitAddress { get; set; }

        /// <summary>
        /// 是否设置字地址 
        /// </summary>
        [DataMember(Name = "IsSetByte", EmitDefaultValue = false)]
        public bool IsSetByte { get; set; }

        /// <summary>
        /// 被设置的字地址
        /// </summary>
        [DataMember(Name = "ByteAddress", EmitDefaultValue = false)]
        public AddressInfoDto ByteAddress { get; set; }

        /// <summary>
        /// 设置的字地址的值
        /// </summary>
        [DataMember(Name = "SettingValue", EmitDefaultValue = false)]
        public DataInfoDto SettingValue { get; set; }

        /// <summary>
        /// 使用蜂鸣器
        /// </summary>
        [DataMember(Name = "IsUseBuzzer", EmitDefaultValue = false)]
        public bool IsUseBuzzer { get; set; }


        /// <summary>
        /// 蜂鸣器反馈绝对时间
        /// </summary>
        [DataMember(Name = "BuzzerTimeData", EmitDefaultValue = false)]
        public string BuzzerTimeData { get; set; }

        /// <summary>
        /// 播放声音
        /// </summary>
        [DataMember(Name = "IsUseAudio", EmitDefaultValue = false)]
        public bool IsUseAudio { get; set; }

        /// <summary>
        /// 播放音频的id
        /// </summary>
        [DataMember(Name = "AudioID", EmitDefaultValue = false)]
        public Guid AudioID { get; set; }

        /// <summary>
        /// 激活定时宏
        /// </summary>
        [DataMember(Name = "IsUseMacro", EmitDefaultValue = false)]
        public bool IsUseMacro { get; set; }

        /// <summary>
        /// 宏id
        /// </summary>
        [DataMember(Name = "MacroID", EmitDefaultValue = false)]
        public Guid MacroID { get; set; }

        /// <summary>
        /// 显示定时窗口
        /// </summary>
        [DataMember(Name = "IsUsePopWindow", EmitDefaultValue = false)]
        public bool IsUsePopWindow { get; set; }

        /// <summary>
        /// 窗口id
        /// </summary>
        [DataMember(Name = "WindowId", EmitDefaultValue = false)]
        public Guid WindowId { get; set; }
    }
}
