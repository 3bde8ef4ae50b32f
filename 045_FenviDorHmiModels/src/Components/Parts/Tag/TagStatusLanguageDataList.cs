/*
 * Holds one TagStatusLanguageData per language. The default constructor builds an entry for each
 * language configured in the current project, with the text centered, an empty margin and that
 * language's font copied into the font style. The DTO constructor rebuilds the entries instead,
 * and SaveTo writes every entry back in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Components.Parts.Tag;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    [Serializable]
    public class TagStatusLanguageDataList : ReversableBusinessListBase<TagStatusLanguageDataList, TagStatusLanguageData>
    {
        public TagStatusLanguageDataList()
        {
            // Needs HmiServices.ProjectService.CurrentProject to be set; with no configured
            // languages the list stays empty.
            foreach (var language in HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService.Configurations)
            {
                var styleInfo = new TagStatusLanguageData
                {
                    LanguageId = language.Id,
                    FontStyleInfo = new NewFontWithFontStyleData(new FenviDor.Font.NewFontWithFontStyleDto()),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Margin = new NewThicknessData()
                };
                // Assigned after the initializer because FontStyleInfo must exist first; it
                // replaces the font that the empty style DTO produced.
                styleInfo.FontStyleInfo.Font = ToNewFont(language.Font);
                Add(styleInfo);
            }
        }

        /// <summary>
        /// Maps the flat IFontInfo onto the nested NewFontData: scaling, spacing and shadow flags
        /// go into Advanced, and shadow color and offsets into Advanced.Shadow. Null LineSpace,
        /// WordSpace and shadow offsets become their type's default via GetValueOrDefault, for
        /// example a null LineSpace of a numeric type becomes 0.
        /// </summary>
        private NewFontData ToNewFont(IFontInfo font)
        {
            return new NewFontData
            {
                FontType = font.FontType,
                IsMonospaced = font.IsMonospaced,
                FontName = font.FontName,
                FontSize = font.FontSize,
                IsBold = font.IsBold,
                IsItalic = font.IsItalic,
                FontColor = font.FontColor,
                Alignment=font.Alignment,
                Advanced = new NewFontAdvancedSettingsData
                {
                    HorizontalScaling = font.HorizontalScaling,
                    LineSpace = font.LineSpace.GetValueOrDefault(),
                    UseHorizontalScaling = font.HorizontalScalingIsEnabled,
                    UseShadow = font.ShadowEffectIsEnabled,
                    WordSpace = font.WordSpace.GetValueOrDefault(),
                    Shadow = new NewFontShadowSettingsData
                    {
                        ShadowColor = font.ShadowColor,
                        ShadowOffsetX = font.ShadowOffsetX.GetValueOrDefault(),
                        ShadowOffsetY = font.ShadowOffsetY.GetValueOrDefault()
                    }
                }
            };
        }

        public TagStatusLanguageDataList([NotNull] IEnumerable<TagStatusLanguageDto> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            using (SuppressReverse)
                foreach (var item in items)
                    Add(new TagStatusLanguageData(item));
        }

        [NotNull]
        public List<TagStatusLanguageDto> SaveTo()
        {
            // Unlike TagStatusDataList.SaveTo, this applies no Distinct, so every entry is saved
            // even if it appears twice.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
