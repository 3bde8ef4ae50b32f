/*
 * Serializable font settings for displayed text, with a factory for a filled-in default and an
 * extension that converts the settings into the NewFontDto shape. The converter copies the basic
 * fields directly and moves scaling, spacing and shadow into a nested advanced-settings object.
 * Nullable spacing and shadow offsets become 0 when absent. Shadow settings are built only when
 * the shadow effect is enabled.
 */
using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "FontInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class FontInfoDto
    {
        [DataMember(Name = "FontType", EmitDefaultValue = false)]
        public FontTypeDto FontType { get; set; }

        [DataMember(Name = "IsMonospaced", EmitDefaultValue = false)]
        public bool IsMonospaced { get; set; }

        [DataMember(Name = "FontName", EmitDefaultValue = false)]
        public string FontName { get; set; }

        [DataMember(Name = "FontSize", EmitDefaultValue = false)]
        public double FontSize { get; set; }

        [DataMember(Name = "IsBold", EmitDefaultValue = false)]
        public bool IsBold { get; set; }

        [DataMember(Name = "IsItalic", EmitDefaultValue = false)]
        public bool IsItalic { get; set; }

        [DataMember(Name = "IsUnderline", EmitDefaultValue = false)]
        public bool IsUnderline { get; set; }

        [DataMember(Name = "FontColor", EmitDefaultValue = false)]
        public string FontColor { get; set; }

        [DataMember(Name = "Alignment", EmitDefaultValue = false)]
        public FontAlignmentDto Alignment { get; set; }

        [DataMember(Name = "HorizontalScalingIsEnabled", EmitDefaultValue = false)]
        public bool HorizontalScalingIsEnabled { get; set; }

        [DataMember(Name = "HorizontalScaling", EmitDefaultValue = false)]
        public int HorizontalScaling { get; set; }

        /// <summary>
        /// Nullable, so an unset spacing is kept apart from 0. With EmitDefaultValue false a null
        /// is left out while 0 is written, and ToNewFont turns a null into 0.
        /// </summary>
        [DataMember(Name = "LineSpace", EmitDefaultValue = false)]
        public int? LineSpace { get; set; }

        [DataMember(Name = "WordSpace", EmitDefaultValue = false)]
        public int? WordSpace { get; set; }

        [DataMember(Name = "Orientation", EmitDefaultValue = false)]
        public FontOrientationDto Orientation { get; set; }

        [DataMember(Name = "ShadowEffectIsEnabled", EmitDefaultValue = false)]
        public bool ShadowEffectIsEnabled { get; set; }

        [DataMember(Name = "ShadowColor", EmitDefaultValue = false)]
        public string ShadowColor { get; set; }

        [DataMember(Name = "ShadowOffsetX", EmitDefaultValue = false)]
        public int? ShadowOffsetX { get; set; }

        [DataMember(Name = "ShadowOffsetY", EmitDefaultValue = false)]
        public int? ShadowOffsetY { get; set; }

        //for Data compatibility
        [DataMember(Name = "Version", EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// Returns a new instance on each call, so callers can change it freely. FontSize 16 and
        /// HorizontalScaling 100 are set, while HorizontalScalingIsEnabled stays false. Spacing and
        /// shadow offsets are set to 0 rather than null, so they are written. Version 1 is written,
        /// whereas a Version of 0 would be omitted.
        /// </summary>
        [NotNull]
        public static FontInfoDto Default()
        {
            return new FontInfoDto
            {
                FontType = FontTypeDto.Graphic,
                FontName = "Alibaba PuHuiTi",
                FontSize = 16,
                FontColor = "#FF000000",
                HorizontalScaling = 100,
                ShadowColor = "#FF000000",
                LineSpace = 0,
                WordSpace = 0,
                ShadowOffsetX = 0,
                ShadowOffsetY = 0,
                Version = 1
            };
        }
    }

    public static class FontInfoDtoExtension
    {
        /// <summary>
        /// Builds a NewFontDto from these settings. fontInfoDto must not be null, since its members
        /// are read without a check. IsUnderline, Orientation and Version are not carried over.
        /// </summary>
        public static NewFontDto ToNewFont(this FontInfoDto fontInfoDto)
        {
            NewFontDto newFontDto = new NewFontDto();
            newFontDto.Alignment = fontInfoDto.Alignment;
            newFontDto.FontColor = fontInfoDto.FontColor;
            newFontDto.FontName = fontInfoDto.FontName;
            newFontDto.FontSize = fontInfoDto.FontSize;
            newFontDto.FontType = fontInfoDto.FontType;
            newFontDto.IsBold = fontInfoDto.IsBold;
            newFontDto.IsItalic = fontInfoDto.IsItalic;
            newFontDto.IsMonospaced = fontInfoDto.IsMonospaced;
            newFontDto.Advanced = new NewFontAdvancedSettingsDto();
            newFontDto.Advanced.HorizontalScaling = fontInfoDto.HorizontalScaling;
            // GetValueOrDefault turns a null into 0. For example, LineSpace null and WordSpace 3
            // give an advanced LineSpace of 0 and WordSpace of 3.
            newFontDto.Advanced.LineSpace = fontInfoDto.LineSpace.GetValueOrDefault();
            newFontDto.Advanced.UseHorizontalScaling = fontInfoDto.HorizontalScalingIsEnabled;
            newFontDto.Advanced.UseShadow = fontInfoDto.ShadowEffectIsEnabled;
            // Shadow stays unset unless the effect is on, so with ShadowEffectIsEnabled false any
            // ShadowColor and offsets are dropped. With it true, null offsets become 0.
            if (newFontDto.Advanced.UseShadow)
            {
                newFontDto.Advanced.Shadow = new NewFontShadowSettingsDto();
                newFontDto.Advanced.Shadow.ShadowColor = fontInfoDto.ShadowColor;
                newFontDto.Advanced.Shadow.ShadowOffsetY = fontInfoDto.ShadowOffsetY.GetValueOrDefault();
                newFontDto.Advanced.Shadow.ShadowOffsetX = fontInfoDto.ShadowOffsetX.GetValueOrDefault();
            }
            newFontDto.Advanced.WordSpace = fontInfoDto.WordSpace.GetValueOrDefault();
            return newFontDto;
        }
    }
}
