/*
 * Serializable tag settings of a switch: the text source, a text library ID, overflow and per-item
 * position flags, horizontal and vertical placement, an animation, and a list of per-state texts.
 * ToTag converts it into a TagDto. It renumbers the state list and, for tag-sourced text, the
 * language numbers, then converts each state through TagStateInfoDto.ToTagStatusDto. The
 * renumbering writes back into the state and language objects held here, so calling ToTag also
 * changes this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Text;
using TagTextSourceUsingType = FenviDor.Hmi.Components.Parts.SwitchPart.TagTextSourceUsingType;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 标签属性信息DTO
    /// </summary>
    public class TagPropertyInfoDto
    {
        /// <summary>
        /// 标签文字来源使用类型
        /// </summary>
        [DataMember(Name = "TagTextSourceUsingType", EmitDefaultValue = false)]
        public TagTextSourceUsingTypeDto TagTextSourceUsingType { get; set; }

        /// <summary>
        /// 文本ID
        /// </summary>
        [DataMember(Name = "TextLibId", EmitDefaultValue = false)]
        public Guid TextLibId { get; set; }

        /// <summary>
        /// 决定标签溢出
        /// </summary>
        [DataMember(Name = "IsDecisionTagOverflow", EmitDefaultValue = false)]
        public bool IsDecisionTagOverflow { get; set; }

        /// <summary>
        /// 允许逐项设定不同位置
        /// </summary>
        [DataMember(Name = "IsAllowSettingDifferentPosition", EmitDefaultValue = false)]
        public bool IsAllowSettingDifferentPosition { get; set; }

        /// <summary>
        /// 标签水平位置信息
        /// </summary>
        [DataMember(Name = "TagHorizontalPosition", EmitDefaultValue = false)]
        public TagHorizontalPositionInfoDto TagHorizontalPosition { get; set; }

        /// <summary>
        /// 标签垂直位置信息
        /// </summary>
        [DataMember(Name = "TagVerticalPosition", EmitDefaultValue = false)]
        public TagVerticalPositionInfoDto TagVerticalPosition { get; set; }

        /// <summary>
        /// 图形动画
        /// </summary>
        [DataMember(Name = "GraphicsAnimation", EmitDefaultValue = false)]
        public GraphicsAnimationDto GraphicsAnimation { get; set; }

        /// <summary>
        /// 标签状态列表
        /// </summary>
        [DataMember(Name = "TagStateInfos", EmitDefaultValue = false)]
        public List<TagStateInfoDto> TagStateInfos { get; set; }

        /// <summary>
        /// 是否为语言无关
        /// </summary>
        [DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false, Order = 1)]
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 转换到标签
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public TagDto ToTag()
        {
            // TagHorizontalPosition, TagVerticalPosition, GraphicsAnimation and TagStateInfos must
            // all be set, since they are used without null checks. TextLibraryStatusId is always 0
            // and UsePositionSettingsOfItem is always false here. An unmapped text source or
            // alignment throws InvalidCastException before any state is read.
            var tag = new TagDto()
            {
                IsLanguageIndependent = this.IsLanguageIndependent,
                UsingType = this.TagTextSourceUsingType.ToTextUsingTypeDto(),
                TextLibraryId = this.TextLibId,
                TextLibraryStatusId = 0,
                IsDecisionTagOverflow = this.IsDecisionTagOverflow,
                UsePositionSettingsOfItem = false,
                HorizontalAlignment = this.TagHorizontalPosition.TagHorizontalAlignmentType.ToHorizontalAlignmentDto(),
                VerticalAlignment = this.TagVerticalPosition.TagVerticalAlignmentType.ToVerticalAlignmentDto(),
                Margin = GetThicknessDto(),
                IsAllowSettingDifferentPosition = this.IsAllowSettingDifferentPosition,
                Animation = GraphicsAnimation.ToAnimationDto(),
                Statuses = new List<TagStatusDto>()
            };
            // k is the new Id for the next state in sorted order, starting at 0.
            var k = 0;
            // OrderBy buffers and sorts the states before yielding any, so rewriting Id inside the
            // loop does not disturb the order. The sort is stable, so states with equal Ids keep
            // their list order. For example, Ids 5, 2 and 9 come out as 2, 5, 9 and are renumbered
            // 0, 1, 2.
            foreach (var tagStateInfoDto in TagStateInfos.OrderBy(t => t.Id))
            {
                if (tagStateInfoDto.Id != k)
                {
                    tagStateInfoDto.Id = k;
                }
                // Only tag-sourced text is renumbered by language; for None or TextLib sources the
                // LanguageSN values stay as stored.
                if (this.TagTextSourceUsingType == TagTextSourceUsingTypeDto.Tag)
                {
                    // The languages of each state are renumbered from 1 in rising LanguageSN
                    // order; for example, numbers 3 and 7 become 1 and 2.
                    var j = 1;
                    foreach (var tagLanguageTextInfoDto in tagStateInfoDto.LanguageTextInfos.OrderBy(t => t.LanguageSN))
                    {
                        tagLanguageTextInfoDto.LanguageSN = j;
                        j++;
                    }
                }

                // Conversion comes after renumbering, so the status and its items carry the new Id
                // and LanguageSN values. The items keep the LanguageTextInfos list order, not the
                // sorted one.
                tag.Statuses.Add(tagStateInfoDto.ToTagStatusDto());
                k++;
            }
            return tag;
        }

        /// <summary>
        /// Uses the same margin placement as TagLanguageTextInfoDto: the margin goes on the side
        /// named by each alignment, and Center sets no side on that axis.
        /// </summary>
        private ThicknessDto GetThicknessDto()
        {
            var thickness = new ThicknessDto();
            switch (TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentTypeDto.Left:
                    thickness.Left = TagHorizontalPosition.Margin;
                    break;
                case TagHorizontalAlignmentTypeDto.Right:
                    thickness.Right = TagHorizontalPosition.Margin;
                    break;
            }
            switch (TagVerticalPosition.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentTypeDto.Top:
                    thickness.Top = TagVerticalPosition.Margin;
                    break;
                case TagVerticalAlignmentTypeDto.Bottom:
                    thickness.Bottom = TagVerticalPosition.Margin;
                    break;
            }
            return thickness;

        }
    }
}
