using FenviDor.Components.Graphicses;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 转换开关信息 数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SwitchChangeInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeInfoDto : ComponentBaseDto
    {
        #region 属性

        /// <summary>
        /// 转换开关 常规信息 Dto
        /// </summary>
        [DataMember(Name = "SwitchChangeNormalInfo", EmitDefaultValue = false)]
        public SwitchChangeNormalInfoDto SwitchChangeNormalInfo { get; set; }


        /// <summary>
        /// 转换开关 位状态信息 Dto
        /// </summary>
        [DataMember(Name = "SwitchChangeBitInfo", EmitDefaultValue = false)]
        public SwitchChangeBitInfoDto SwitchChangeBitInfo { get; set; }


        /// <summary>
        /// 转换开关 字状态信息 Dto
        /// </summary>
        [DataMember(Name = "SwitchChangeWordInfo", EmitDefaultValue = false)]
        public SwitchChangeWordInfoDto SwitchChangeWordInfo { get; set; }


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
        /// 显示控制信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }


        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }


        /// <summary>
        /// 图形动态化相关
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false, Order = 2)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }


        /// <summary>
        /// 相关通信联机设定信息
        /// </summary>
        [DataMember(Name = "CommunicationSetting", EmitDefaultValue = false, Order = 3)]
        public CommunicationSettingInfoDto CommunicationSettings { get; set; }


        #endregion
    }
}
