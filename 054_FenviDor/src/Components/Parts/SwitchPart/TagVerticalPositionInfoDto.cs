/*
 * Serializable vertical placement of a tag, made of an alignment type and a margin, plus an
 * extension that maps the alignment to the shared VerticalAlignmentDto.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Text;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagVerticalPositionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 标签垂直位置信息DTO
    /// </summary>
    public class TagVerticalPositionInfoDto
    {
        /// <summary>
        /// 垂直对齐类型
        /// </summary>
        [DataMember(Name = "TagVerticalAlignmentType", EmitDefaultValue = false)]
        public TagVerticalAlignmentTypeDto TagVerticalAlignmentType { get; set; }

        /// <summary>
        /// 边距
        /// </summary>
        [DataMember(Name = "Margin", EmitDefaultValue = false)]
        public double Margin { get; set; }
    }

    public static class TagVerticalAlignmentTypeDtoExtention
    {
        public static VerticalAlignmentDto ToVerticalAlignmentDto(this TagVerticalAlignmentTypeDto verticalAlignmentTypeDto)
        {
            // Maps Top, Bottom and Center one to one. Any other value throws InvalidCastException
            // whose message names the enum type and the value, which aborts ToTag and
            // ToTagStatusLanguageDto. A Margin of 0 is not written when serialized and reads back
            // as 0.
            switch (verticalAlignmentTypeDto)
            {
                case TagVerticalAlignmentTypeDto.Top:
                    return VerticalAlignmentDto.Top;
                case TagVerticalAlignmentTypeDto.Bottom:
                    return VerticalAlignmentDto.Bottom;
                case TagVerticalAlignmentTypeDto.Center:
                    return VerticalAlignmentDto.Center;
                default:
                    throw new InvalidCastException("unknown type:" + verticalAlignmentTypeDto.GetType() + "." + verticalAlignmentTypeDto);
            }
        }
    }
}
