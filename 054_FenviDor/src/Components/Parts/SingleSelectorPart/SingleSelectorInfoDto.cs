using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 转换开关-单选 信息数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SingleSelectorInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SingleSelectorInfoDto:ComponentBaseDto
    {
        /// <summary>
        /// 显示控制信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }


        /// <summary>
        /// 常规信息 Dto
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public SingleSelectorNormalInfoDto NormalInfo { get; set; }


        /// <summary>
        /// 选项设置信息 Dto
        /// </summary>
        [DataMember(Name = "SettingInfo", EmitDefaultValue = false)]
        public SingleSelectorSettingInfoDto SettingInfo { get; set; }


        /// <summary>
        /// 图形位置信息
        /// </summary>
        [DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphProperty { get; set; }


        /// <summary>
        /// 控制设置属性
        /// </summary>
        [DataMember(Name = "ControlSettingsProperty", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettingsProperty { get; set; }



        /// <summary>
        /// 相关通信联机设定信息
        /// </summary>
        [DataMember(Name = "CommunicationSetting", EmitDefaultValue = false, Order = 2)]
        public CommunicationSettingInfoDto CommunicationSettings { get; set; }


        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
