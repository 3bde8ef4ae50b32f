using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 转换开关 字状态信息数据传输对象
    /// </summary>
    [DataContract(Name = "SwitchChangeWordInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeWordInfoDto
    {
        #region 属性

        /// <summary>
        /// 动作方式 Dto
        /// </summary>
        [DataMember(Name = "ActionType", EmitDefaultValue = false)]
        public ActionTypeDto ActionType { get; set; }


        /// <summary>
        /// 旋转方式 Dto
        /// </summary>
        [DataMember(Name = "SwitchWordType", EmitDefaultValue = false)]
        public SwitchWordTypeDto SwitchWordType { get; set; }


        /// <summary>
        /// 开关转换显示文本来源 Dto
        /// </summary>
        [DataMember(Name = "SwitchChangeTextSourceUsingType", EmitDefaultValue = false)]
        public SwitchChangeTextSourceUsingTypeDto SwitchChangeTextSourceUsingType { get; set; }


        /// <summary>
        /// 是否不循环
        /// </summary>
        [DataMember(Name = "IsNoCircle", EmitDefaultValue = false)]
        public bool IsNoCircle { get; set; }


        /// <summary>
        /// 状态总数
        /// </summary>
        [DataMember(Name = "States", EmitDefaultValue = false)]
        public int States { get; set; }


        /// <summary>
        /// 语言插入
        /// </summary>
        [DataMember(Name = "Language", EmitDefaultValue = false)]
        public int Language { get; set; }


        /// <summary>
        /// 文本库ID
        /// </summary>
        [DataMember(Name = "TextLibId", EmitDefaultValue = false)]
        public Guid TextLibId { get; set; }


        /// <summary>
        /// 是否字标过长自动轮播
        /// </summary>
        [DataMember(Name = "IsLableOverRun", EmitDefaultValue = false)]
        public bool IsLableOverRun { get; set; }


        /// <summary>
        /// 开关状态信息列表
        /// </summary>
        [DataMember(Name = "SwitchChangeStateInfos", EmitDefaultValue = false)]
        public List<SwitchChangeStateInfoDto> SwitchChangeStateInfos { get; set; }


        /// <summary>
        /// 图形动画设置Dto
        /// </summary>
        [DataMember(Name = "GraphicsAnimation", EmitDefaultValue = false)]
        public GraphicsAnimationDto GraphicsAnimation { get; set; }


        /// <summary>
        /// 开关转换非法输入方式 Dto
        /// </summary>
        [DataMember(Name = "SwitchChangeIllegalInputType", EmitDefaultValue = false)]
        public SwitchChangeIllegalInputTypeDto SwitchChangeIllegalInputType { get; set; }


        /// <summary>
        /// 当动作为“设定”及“对象群切换”时，是否错误通知
        /// </summary>
        [DataMember(Name = "IsErrorNotice", EmitDefaultValue = false)]
        public bool IsErrorNotice { get; set; }


        /// <summary>
        /// 错误通知地址
        /// </summary>
        [DataMember(Name = "ErrorAddress", EmitDefaultValue = false)]
        public AddressInfoDto ErrorAddress { get; set; }


        /// <summary>
        /// 标签字体设置
        /// </summary>
        [DataMember(Name = "FontInfo", EmitDefaultValue = false)]
        public FontInfoDto FontInfo { get; set; }


        /// <summary>
        /// 是否允许设置不同的标签位置
        /// </summary>
        [DataMember(Name = "IsAllowSettingDifferentPosition", EmitDefaultValue = false)]
        public bool IsAllowSettingDifferentPosition { get; set; }


        /// <summary>
        /// 标签水平位置
        /// </summary>
        [DataMember(Name = "TagHorizontalPosition", EmitDefaultValue = false)]
        public TagHorizontalPositionInfoDto TagHorizontalPosition { get; set; }


        /// <summary>
        /// 标签垂直位置
        /// </summary>
        [DataMember(Name = "TagVerticalPosition", EmitDefaultValue = false)]
        public TagVerticalPositionInfoDto TagVerticalPosition { get; set; }


        /// <summary>
        /// 是否文字独占（语言无关）；true为语言无关，false为语言相关
        /// </summary>
        [DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false, Order = 1)]
        public bool IsLanguageIndependent { get; set; }


        #endregion
    }
}
