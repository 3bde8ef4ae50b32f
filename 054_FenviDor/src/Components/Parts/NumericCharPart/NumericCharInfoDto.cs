using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Font;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件信息 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 公共属性
        /// </summary>
        [DataMember(Name = "CommonProperty", EmitDefaultValue = false)]
        public NumericCharCommonPropertyInfoDto CommonProperty { get; set; }
        /// <summary>
        /// 数值格式属性
        /// </summary>
        [DataMember(Name = "NumberFormatProperty", EmitDefaultValue = false)]
        public NumericCharNumberFormatPropertyInfoDto NumberFormatProperty { get; set; }

        /// <summary>
        /// 字符集属性
        /// </summary>
        [DataMember(Name = "CharSetProperty", EmitDefaultValue = false)]
        public NumericCharCharSetInfoDto CharSetProperty { get; set; }

        /// <summary>
        /// 按键设定属性
        /// </summary>
        [DataMember(Name = "KeySettingProperty", EmitDefaultValue = false)]
        public NumericCharKeySettingPropertyInfoDto KeySettingProperty { get; set; }

        /// <summary>
        /// 字体属性
        /// </summary>
        [DataMember(Name = "FontProperty", EmitDefaultValue = false)]
        public NumericCharFontPropertyInfoDto FontProperty { get; set; }

        /// <summary>
        /// 图像属性
        /// </summary>
        [DataMember(Name = "GraphicsesProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphicsesProperty { get; set; }

        /// <summary>
        /// 控制设定属性
        /// </summary>
        [DataMember(Name = "ControlSettingProperty", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettingProperty { get; set; }

        /// <summary>
        /// 显示设定属性
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 增强效果属性
        /// </summary>
        [DataMember(Name = "SpecialEffectsProperty", EmitDefaultValue = false)]
        public NumericCharSpecialEffectsPropertyInfoDto SpecialEffectsProperty { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 动态图形信息
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false, Order = 1)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        /// <summary>
        /// 通讯设置信息
        /// </summary>
        [DataMember(Name = "CommunicationSetting", EmitDefaultValue = false, Order = 2)]
        public CommunicationSettingInfoDto CommunicationSettings { get; set; }

        /// <summary>
        /// 通讯设置信息(新版)
        /// </summary>
        [DataMember(Name = "CommunicationSettingNew", EmitDefaultValue = false, Order = 3)]
        public CommunicationSettingDto CommunicationSettingNew { get; set; }
        /// <summary>
        /// 数值/字符串元件一般设置
        /// </summary>
        [DataMember(Name = "NormalData", EmitDefaultValue = false, Order = 4)]
        public NumericCharNormalDto NormalData { get; set; }
        /// <summary>
        /// 数值/字符串元件数值设置
        /// </summary>
        [DataMember(Name = "NumericSetingData", EmitDefaultValue = false, Order = 4)]
        public NumericCharNumericSettingDto NumericSetingData { get; set; }
        /// <summary>
        /// 数值/字符串元件字符设置
        /// </summary>
        [DataMember(Name = "CharSettingData", EmitDefaultValue = false, Order = 4)]
        public NumericCharCharSettingDto CharSettingData { get; set; }

        /// <summary>
        /// 数值/字符串元件字体
        /// </summary>
        [DataMember(Name = "FontData", EmitDefaultValue = false, Order = 4)]
        public NewFontWithPostionDto FontData { get; set; }

        /// <summary>
        /// 数值/字符串元件键盘设置
        /// </summary>
        [DataMember(Name = "KeyBoardData", EmitDefaultValue = false, Order = 4)]
        public NumericCharKeyBoardDto KeyBoardData { get; set; }

        /// <summary>
        /// 数值/字符串元件控制设定
        /// </summary>
        [DataMember(Name = "ControlSettingsData", EmitDefaultValue = false, Order = 5)]
        public ControlSettingsDto ControlSettingsData { get; set; }

        /// <summary>
        /// 数值/字符串元件图像
        /// </summary>
        [DataMember(Name = "DynamicGraphData", EmitDefaultValue = false, Order = 6)]
        public Components.Graphicses.DynamicGraphDto DynamicGraphData { get; set; }
    }
}
