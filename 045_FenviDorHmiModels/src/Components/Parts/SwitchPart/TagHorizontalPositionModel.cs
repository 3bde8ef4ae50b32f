/*
 * Holds a tag text's horizontal alignment and margin distance, and copies both to and from a
 * TagHorizontalPositionInfoDto. Load builds a new model from a DTO, while Save writes into a DTO
 * the caller already owns.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class TagHorizontalPositionModel : ModelBaseModel, ITagHorizontalPositionModel
    {
        /// <summary>
        /// Tells which side Margin is measured from: TagTextModelExtension.GetMargin puts Margin on
        /// the left or right edge for Left or Right and ignores it for Center.
        /// </summary>
        public TagHorizontalAlignmentType TagHorizontalAlignmentType { get; set; }

        public double Margin { get; set; }


        [NotNull]
        public static TagHorizontalPositionModel Load(TagHorizontalPositionInfoDto tagHorizontalPositionInfoDto)
        {
            if (tagHorizontalPositionInfoDto == null) throw new ArgumentNullException("tagHorizontalPositionInfoDto");

            var result = new TagHorizontalPositionModel();
            result.LoadCore(tagHorizontalPositionInfoDto);
            return result;
        }

        private void LoadCore(TagHorizontalPositionInfoDto tagHorizontalPositionInfoDto)
        {
            // The alignment is not copied directly; it passes through FromDto here and through
            // ToDto in Save, which convert between the DTO's value and the model's enum.
            TagHorizontalAlignmentType = TagHorizontalAlignmentTypeExtension.FromDto(tagHorizontalPositionInfoDto.TagHorizontalAlignmentType);
            Margin = tagHorizontalPositionInfoDto.Margin;
        }

        public void Save(TagHorizontalPositionInfoDto tagHorizontalPositionInfoDto)
        {
            if (tagHorizontalPositionInfoDto == null) throw new ArgumentNullException("tagHorizontalPositionInfoDto");

            tagHorizontalPositionInfoDto.TagHorizontalAlignmentType = TagHorizontalAlignmentTypeExtension.ToDto(TagHorizontalAlignmentType);
            tagHorizontalPositionInfoDto.Margin = Margin;
        }
    }
}
