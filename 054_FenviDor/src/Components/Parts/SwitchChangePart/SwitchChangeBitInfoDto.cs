using FenviDor.Components.Parts.SwitchPart;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 转换开关 位状态信息 数据传输对象
    /// </summary>
    [DataContract(Name = "SwitchChangeBitInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeBitInfoDto
    {
        #region 属性

        /// <summary>
        /// 动作方式 Dto
        /// </summary>
        [DataMember(Name = "ActionType", EmitDefaultValue = false)]
        public ActionTypeDto ActionType { get; set; }


        /// <summary>
        /// 开关类型 Dto
        /// </summary>
        [DataMember(Name = "SwitchType", EmitDefaultValue = false)]
        public SwitchTypeDto SwitchType { get; set; }


        /// <summary>
        /// 语言
        /// </summary>
        [DataMember(Name = "Language", EmitDefaultValue = false)]
        public int Language { get; set; }


        /// <summary>
        /// 开关转换显示文本来源Dto
        /// </summary>
        [DataMember(Name = "SwitchChangeTextSourceUsingType", EmitDefaultValue = false)]
        public SwitchChangeTextSourceUsingTypeDto SwitchChangeTextSourceUsingType { get; set; }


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
        /// 开关状态信息Dto列表
        /// </summary>
        [DataMember(Name = "SwitchChangeStateInfos", EmitDefaultValue = false)]
        public List<SwitchChangeStateInfoDto> SwitchChangeStateInfos { get; set; }


        /// <summary>
        /// 图形动画设置Dto
        /// </summary>
        [DataMember(Name = "GraphicsAnimation", EmitDefaultValue = false)]
        public GraphicsAnimationDto GraphicsAnimation { get; set; }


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
