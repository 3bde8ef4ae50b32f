/*
 * Holds a tag text's vertical alignment and margin distance, and copies both to and from a
 * TagVerticalPositionInfoDto. Load builds a new model from a DTO, and Save fills a DTO the caller
 * supplies.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class TagVerticalPositionModel : ModelBaseModel, ITagVerticalPositionModel
    {
        public TagVerticalAlignmentType TagVerticalAlignmentType { get; set; }

        /// <summary>
        /// Distance from the aligned edge: GetMargin puts it on the top side for Top, on the bottom
        /// side for Bottom, and ignores it for Center.
        /// </summary>
        public double Margin { get; set; }


        [NotNull]
        public static TagVerticalPositionModel Load(TagVerticalPositionInfoDto tagVerticalPositionInfoDto)
        {
            if (tagVerticalPositionInfoDto == null) throw new ArgumentNullException("tagVerticalPositionInfoDto");

            var result = new TagVerticalPositionModel();
            result.LoadCore(tagVerticalPositionInfoDto);
            return result;
        }

        private void LoadCore(TagVerticalPositionInfoDto tagVerticalPositionInfoDto)
        {
            // The alignment goes through FromDto on load and ToDto on save, the pair that converts
            // between the DTO's value and the model's enum.
            TagVerticalAlignmentType = TagVerticalAlignmentTypeExtension.FromDto(tagVerticalPositionInfoDto.TagVerticalAlignmentType);
            Margin = tagVerticalPositionInfoDto.Margin;
        }

        public void Save(TagVerticalPositionInfoDto tagVerticalPositionInfoDto)
        {
            if (tagVerticalPositionInfoDto == null) throw new ArgumentNullException("tagVerticalPositionInfoDto");

            tagVerticalPositionInfoDto.TagVerticalAlignmentType = TagVerticalAlignmentTypeExtension.ToDto(TagVerticalAlignmentType);
            tagVerticalPositionInfoDto.Margin = Margin;
        }
    }
}
