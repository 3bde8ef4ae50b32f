/*
 * Serializable text of one tag state in one language: a language number, the text, a font, and
 * horizontal and vertical placement. ToTagStatusLanguageDto converts it into a
 * TagStatusLanguageDto. It builds the font, its advanced settings, the optional shadow and the
 * margin through private helpers that read the same members. FontInfo, TagHorizontalPosition and
 * TagVerticalPosition are dereferenced without checks, so all three must be set before converting.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Text;
using FenviDor.Font;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagLanguageTextInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 支持语言文字信息DTO
    /// </summary>
    public class TagLanguageTextInfoDto
    {
        /// <summary>
        /// 语言编号
        /// </summary>
        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; }

        /// <summary>
        /// 语言文字
        /// </summary>
        [DataMember(Name = "LanguageText", EmitDefaultValue = false)]
        public string LanguageText { get; set; }

        /// <summary>
        /// 字体信息
        /// </summary>
        [DataMember(Name = "FontInfo", EmitDefaultValue = false)]
        public FontInfoDto FontInfo { get; set; }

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
        /// LanguageSN becomes LanguageId unchanged; TagPropertyInfoDto.ToTag may renumber it before
        /// this runs. Either alignment outside the mapped values throws InvalidCastException from
        /// the extension methods.
        /// </summary>
        public TagStatusLanguageDto ToTagStatusLanguageDto()
        {
            return new TagStatusLanguageDto()
            {
                LanguageId = this.LanguageSN,
                Text = this.LanguageText,
                HorizontalAlignment = this.TagHorizontalPosition.TagHorizontalAlignmentType.ToHorizontalAlignmentDto(),
                VerticalAlignment = this.TagVerticalPosition.TagVerticalAlignmentType.ToVerticalAlignmentDto(),
                Margin = GetThicknessDto(),
                Font = GetNewFontDto()
            };
        }

        /// <summary>
        /// Copies the core font members one to one from FontInfo and attaches the advanced
        /// settings.
        /// </summary>
        private NewFontDto GetNewFontDto()
        {
            return new NewFontDto
            {
                Alignment = this.FontInfo.Alignment,
                FontName = this.FontInfo.FontName,
                FontColor = this.FontInfo.FontColor,
                FontSize = this.FontInfo.FontSize,
                FontType = this.FontInfo.FontType,
                IsBold = this.FontInfo.IsBold,
                IsItalic = this.FontInfo.IsItalic,
                IsMonospaced = this.FontInfo.IsMonospaced,
                Advanced = GetFontAdvancedSettings()
            };
        }

        /// <summary>
        /// A null LineSpace or WordSpace becomes 0. Shadow settings are built only when
        /// ShadowEffectIsEnabled is true; otherwise Shadow is null, and UseShadow repeats the same
        /// flag.
        /// </summary>
        private NewFontAdvancedSettingsDto GetFontAdvancedSettings()
        {
            return new NewFontAdvancedSettingsDto
            {
                UseHorizontalScaling = this.FontInfo.HorizontalScalingIsEnabled,
                HorizontalScaling = this.FontInfo.HorizontalScaling,
                LineSpace = this.FontInfo.LineSpace ?? default(int),
                WordSpace = this.FontInfo.WordSpace ?? default(int),
                UseShadow = this.FontInfo.ShadowEffectIsEnabled,
                Shadow = this.FontInfo.ShadowEffectIsEnabled ? GetFontShadowSettings() : null
            };
        }

        /// <summary>
        /// Null shadow offsets become 0, so a shadow with no offsets set sits at (0, 0).
        /// ShadowColor is copied as is.
        /// </summary>
        private NewFontShadowSettingsDto GetFontShadowSettings()
        {
            return new NewFontShadowSettingsDto
            {
                ShadowColor = this.FontInfo.ShadowColor,
                ShadowOffsetX = this.FontInfo.ShadowOffsetX ?? default(int),
                ShadowOffsetY = this.FontInfo.ShadowOffsetY ?? default(int)
            };
        }

        /// <summary>
        /// Places the single margin value on the side named by each alignment. For example, Right
        /// with margin 4 and Top with margin 2 set Right = 4 and Top = 2. Center in either
        /// direction sets no side on that axis, leaving it as the new ThicknessDto holds it.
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
