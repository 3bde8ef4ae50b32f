/*
 * Serializable horizontal placement of a tag, made of an alignment type and a margin, plus an
 * extension that maps the alignment to the shared HorizontalAlignmentDto.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Text;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagHorizontalPositionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 标签水平位置信息DTO
    /// </summary>
    public class TagHorizontalPositionInfoDto
    {
        /// <summary>
        /// 水平对齐类型
        /// </summary>
        [DataMember(Name = "TagHorizontalAlignmentType", EmitDefaultValue = false)]
        public TagHorizontalAlignmentTypeDto TagHorizontalAlignmentType { get; set; }

        /// <summary>
        /// 边距
        /// </summary>
        [DataMember(Name = "Margin", EmitDefaultValue = false)]
        public double Margin { get; set; }
    }

    /// <summary>
    /// Used by TagLanguageTextInfoDto and TagPropertyInfoDto when they convert to tag DTOs, so an
    /// unmapped alignment aborts those conversions.
    /// </summary>
    public static class TagHorizontalAlignmentTypeDtoExtention
    {
        public static HorizontalAlignmentDto ToHorizontalAlignmentDto(this TagHorizontalAlignmentTypeDto horizontalAlignmentTypeDto)
        {
            // Maps Left, Right and Center one to one. Any other value, such as an undefined number
            // cast to the enum, throws InvalidCastException whose message names the enum type and
            // the value.
            switch (horizontalAlignmentTypeDto)
            {
                case TagHorizontalAlignmentTypeDto.Left:
                    return HorizontalAlignmentDto.Left;
                case TagHorizontalAlignmentTypeDto.Right:
                    return HorizontalAlignmentDto.Right;
                case TagHorizontalAlignmentTypeDto.Center:
                    return HorizontalAlignmentDto.Center;
                default:
                    throw new InvalidCastException("unknown type:" + horizontalAlignmentTypeDto.GetType() + "." + horizontalAlignmentTypeDto);
            }
        }
    }
}
