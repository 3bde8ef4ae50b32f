/*
 * Holds one language's text for a tag state, with the language's serial number, a font and
 * optional horizontal and vertical positions, and maps it to and from a TagLanguageTextInfoDto.
 * Load builds a new model and its child models from the DTO. Save writes into an existing DTO,
 * reusing its child DTOs and creating them only where they are absent. The explicit interface
 * properties expose the same child objects under their interface types.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class TagLanguageTextModel : ModelBaseModel, ITagLanguageTextModel
    {
        public int LanguageSN { get; set; }

        public string LanguageText { get; set; }

        public FontModel FontInfo { get; set; }
        /// <summary>
        /// Returns the same FontModel instance typed as IWritableFont, so edits made through the
        /// interface change this model.
        /// </summary>
        Hmi.Font.IWritableFont ITagLanguageTextModel.FontInfo { get { return FontInfo; } }

        public TagHorizontalPositionModel TagHorizontalPosition { get; set; }
        ITagHorizontalPositionModel ITagLanguageTextModel.TagHorizontalPosition { get { return TagHorizontalPosition; } }

        public TagVerticalPositionModel TagVerticalPosition { get; set; }
        ITagVerticalPositionModel ITagLanguageTextModel.TagVerticalPosition { get { return TagVerticalPosition; } }


        [NotNull]
        public static TagLanguageTextModel Load(TagLanguageTextInfoDto tagLanguageTextInfoDto)
        {
            if (tagLanguageTextInfoDto == null) throw new ArgumentNullException("tagLanguageTextInfoDto");

            var result = new TagLanguageTextModel();
            result.LoadCore(tagLanguageTextInfoDto);
            return result;
        }

        private void LoadCore(TagLanguageTextInfoDto tagLanguageTextInfoDto)
        {
            LanguageSN = tagLanguageTextInfoDto.LanguageSN;
            LanguageText = tagLanguageTextInfoDto.LanguageText;

            // A null child in the DTO leaves the matching property null, so FontInfo and both
            // positions can be null after Load, and readers of them must allow for that.
            if (tagLanguageTextInfoDto.FontInfo != null)
            {
                FontInfo = FontModel.Load(tagLanguageTextInfoDto.FontInfo);
            }

            if (tagLanguageTextInfoDto.TagHorizontalPosition != null)
            {
                TagHorizontalPosition = TagHorizontalPositionModel.Load(tagLanguageTextInfoDto.TagHorizontalPosition);
            }

            if (tagLanguageTextInfoDto.TagVerticalPosition != null)
            {
                TagVerticalPosition = TagVerticalPositionModel.Load(tagLanguageTextInfoDto.TagVerticalPosition);
            }
        }

        public void Save(TagLanguageTextInfoDto tagLanguageTextInfoDto)
        {
            if (tagLanguageTextInfoDto == null) throw new ArgumentNullException("tagLanguageTextInfoDto");

            // LanguageSN and LanguageText are always copied, including a null text.
            tagLanguageTextInfoDto.LanguageSN = LanguageSN;
            tagLanguageTextInfoDto.LanguageText = LanguageText;

            // When a model child is null, the DTO's child is left as it was and not cleared, so
            // saving over an older DTO can keep an older font or position.
            if (FontInfo != null)
            {
                if (tagLanguageTextInfoDto.FontInfo == null)
                {
                    tagLanguageTextInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(tagLanguageTextInfoDto.FontInfo);
            }

            if (TagHorizontalPosition != null)
            {
                if (tagLanguageTextInfoDto.TagHorizontalPosition == null)
                {
                    tagLanguageTextInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }

                TagHorizontalPosition.Save(tagLanguageTextInfoDto.TagHorizontalPosition);
            }

            if (TagVerticalPosition != null)
            {
                if (tagLanguageTextInfoDto.TagVerticalPosition == null)
                {
                    tagLanguageTextInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }

                TagVerticalPosition.Save(tagLanguageTextInfoDto.TagVerticalPosition);
            }
        }
    }
}
