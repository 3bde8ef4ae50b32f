/*
 * Data contract for a tag part that shows one of several status texts. It records where the text
 * comes from (fixed text or a text library entry), how the text is aligned and padded, the list of
 * statuses with per-language text, and an optional animation. Defaults are dropped on
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.Tag
{
    [DataContract(Name = "Tag", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class TagDto
    {
        [DataMember(EmitDefaultValue = false)]
        public bool IsLanguageIndependent { get; set; }  //是否语言独立，勾选后 优先于文本类型

        [DataMember(EmitDefaultValue = false)]
        public Text.TextUsingTypeDto UsingType { get; set; }  //1.固定文本 2.文本库类型 new

        /// <summary>
        /// A null library id is omitted from the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid? TextLibraryId { get; set; }  //文本库id  new

        /// <summary>
        /// Because 0 is the default, a status id of 0 is not written and reads back as 0. The
        /// negative markers -1 and -2 are always written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int TextLibraryStatusId { get; set; }  //文本库状态id  new (空字符串时传[-1]  文本库删除时未找到返回[-2])

        [DataMember(EmitDefaultValue = false)]
        public bool IsDecisionTagOverflow { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool UsePositionSettingsOfItem { get; set; }  //位置设置 1.使用组态中单项设置的位置 2.居中对齐

        [DataMember(EmitDefaultValue = false)]
        public Text.HorizontalAlignmentDto HorizontalAlignment { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Text.VerticalAlignmentDto VerticalAlignment { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Text.ThicknessDto Margin { get; set; }  //边距设置

        /// <summary>
        /// 判断标签列表
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<TagStatusDto> Statuses { get; set; }  //判断标签列表

        [DataMember(EmitDefaultValue = false)]
        public bool IsAllowSettingDifferentPosition { get; set; }  //使用 单项设置

        /// <summary>
        /// 动画
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Components.Parts.Animation.AnimationDto Animation { get; set; }
    }
}
