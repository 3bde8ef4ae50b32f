/*
 * Holds one language entry of a switch-change part: a language serial number, its text, and
 * optional font and horizontal and vertical tag positions. Load builds a fresh model from a DTO,
 * and Save writes the model back into an existing DTO. Each nested value is converted through its
 * own model's Load or Save. Nested values are optional on both sides: a null on the source side is
 * skipped rather than copied. So a load can leave a property null, and a save can leave a DTO
 * child untouched. The interface members expose the nested models as read-only interface types.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    #region

    using System;
    using Components.Parts.SwitchChangePart;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    
    #endregion

    [Serializable]
    public class SwitchChangeLanguageTextModel : ModelBaseModel, ISwitchChangeLanguageTextModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets LanguageSN.
        /// </summary>
        public int LanguageSN { get; set; }

        /// <summary>
        /// Gets or sets LanguageText.
        /// </summary>
        public string LanguageText { get; set; }

        /// <summary>
        /// 字体信息
        /// </summary>
        /// <value>The font info.</value>
        public FontModel FontInfo { get; set; }

        /// <summary>
        /// Horizontal (水平方向的) Position  (位置)
        /// </summary>
        public TagHorizontalPositionModel TagHorizontalPosition { get; set; }

        /// <summary>
        /// Vertical (垂直的) Position  (位置)
        /// </summary>
        public TagVerticalPositionModel TagVerticalPosition { get; set; }

        #endregion

        /// <summary>
        /// 字体信息
        /// </summary>
        /// <value>The font info.</value>
        IWritableFont ISwitchChangeLanguageTextModel.FontInfo { get { return FontInfo; } }

        /// <summary>
        /// Horizontal (水平方向的) Position  (位置)
        /// </summary>
        ITagHorizontalPositionModel ISwitchChangeLanguageTextModel.TagHorizontalPosition { get { return TagHorizontalPosition; } }

        /// <summary>
        /// Vertical (垂直的) Position  (位置)
        /// </summary>
        ITagVerticalPositionModel ISwitchChangeLanguageTextModel.TagVerticalPosition { get { return TagVerticalPosition; } }

        #region Public Methods

        /// <summary>
        /// loads the specified SwitchChangeLanguageTextInfo dto.
        /// </summary>
        /// <param name="switchChangeLanguageTextInfoDto">The SwitchChangeLanguageTextInfo dto.</param>
        /// <returns><see cref="SwitchChangeLanguageTextModel"/></returns>
        [NotNull]
        public static SwitchChangeLanguageTextModel Load(SwitchChangeLanguageTextInfoDto switchChangeLanguageTextInfoDto)
        {
            if (switchChangeLanguageTextInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeLanguageTextInfoDto");
            }

            SwitchChangeLanguageTextModel switchChangeLanguageTextModel = new SwitchChangeLanguageTextModel();
            // LoadCore assumes a non-null DTO, and the check above is what guarantees it.
            switchChangeLanguageTextModel.LoadCore(switchChangeLanguageTextInfoDto);

            return switchChangeLanguageTextModel;
        }

        /// <summary>
        /// LoadCore.
        /// </summary>
        /// <param name="switchChangeLanguageTextInfoDto">The switchChangeLanguageTextInfoDto.</param>
        private void LoadCore(SwitchChangeLanguageTextInfoDto switchChangeLanguageTextInfoDto)
        {
            // Scalars are copied as they are, including a null LanguageText.
            LanguageSN = switchChangeLanguageTextInfoDto.LanguageSN;
            LanguageText = switchChangeLanguageTextInfoDto.LanguageText;
            // Each nested DTO is loaded only when present. When it is absent, the matching
            // property keeps its default of null, and the interface getters then return null too.
            if (switchChangeLanguageTextInfoDto.FontInfo != null)
            {
                FontInfo = FontModel.Load(switchChangeLanguageTextInfoDto.FontInfo);
            }

            if (switchChangeLanguageTextInfoDto.TagHorizontalPosition != null)
            {
                TagHorizontalPosition = TagHorizontalPositionModel.Load(switchChangeLanguageTextInfoDto.TagHorizontalPosition);
            }

            if (switchChangeLanguageTextInfoDto.TagVerticalPosition != null)
            {
                TagVerticalPosition = TagVerticalPositionModel.Load(switchChangeLanguageTextInfoDto.TagVerticalPosition);
            }
        }

        /// <summary>
        /// Saves the specified SwitchChangeLanguageTextInfo dto.
        /// </summary>
        /// <param name="switchChangeLanguageTextInfoDto">The SwitchChangeLanguageTextInfo dto.</param>
        public void Save(SwitchChangeLanguageTextInfoDto switchChangeLanguageTextInfoDto)
        {
            if (switchChangeLanguageTextInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeLanguageTextInfoDto");
            }

            // Scalars overwrite the DTO's values on every save, even when they hold default
            // values.
            switchChangeLanguageTextInfoDto.LanguageSN = LanguageSN;
            switchChangeLanguageTextInfoDto.LanguageText = LanguageText;

            // When the model has a font, an existing DTO font object is reused and written into;
            // otherwise a new one is created first. When the model's font is null, the DTO's font
            // is left as it was, so a save does not clear a font the DTO already had.
            if (FontInfo != null)
            {
                if (switchChangeLanguageTextInfoDto.FontInfo == null)
                {
                    switchChangeLanguageTextInfoDto.FontInfo = new FenviDor.Models.HMI.FontInfoDto();
                }

                FontInfo.Save(switchChangeLanguageTextInfoDto.FontInfo);
            }

            // The horizontal position follows the same pattern: it is written in place when the
            // DTO already has one, created when missing, and left alone when the model holds none.
            if (TagHorizontalPosition != null)
            {
                if (switchChangeLanguageTextInfoDto.TagHorizontalPosition == null)
                {
                    switchChangeLanguageTextInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }

                TagHorizontalPosition.Save(switchChangeLanguageTextInfoDto.TagHorizontalPosition);
            }

            // The vertical position follows the same pattern too. The three nested saves each
            // write a different DTO child, so their order does not change the result.
            if (TagVerticalPosition != null)
            {
                if (switchChangeLanguageTextInfoDto.TagVerticalPosition == null)
                {
                    switchChangeLanguageTextInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }

                TagVerticalPosition.Save(switchChangeLanguageTextInfoDto.TagVerticalPosition);
            }
        }

        #endregion
    }
}
