/*
 * Holds one editable set of text-font settings: type, face, size, style flags, colour, alignment,
 * scaling, spacing, orientation and shadow. It converts that set to and from other
 * representations. Copying between fonts goes through Load(IReadonlyFont) and Clone, which both
 * copy every property one by one. Persistence goes through the static Load(FontInfoDto) factory,
 * which hands off to LoadCore, and through Save, which writes the same fields back and marks the
 * record as version 1. Default builds a starting font whose face name comes from the current
 * project's global configuration, so with no project open that name is null.
 */
using System;
using System.Drawing.Design;
using System.Windows;
using System.Xml.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class FontModel : ModelBaseModel, IWritableFont, IReadonlyFont, IFontModel
    {
        public FontModel()
        {
        }

        /// <summary>
        /// A null source is rejected here, before Load runs, so the caller gets an
        /// ArgumentNullException that names the parameter rather than a NullReferenceException from
        /// inside Load.
        /// </summary>
        public FontModel([NotNull] IReadonlyFont font)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            Load(font);
        }

        #region IWritableFont 成员

        public FontType FontType { get; set; }

        public bool IsMonospaced { get; set; }

        public string FontName { get; set; }

        public double FontSize { get; set; }

        public bool IsBold { get; set; }

        public bool IsItalic { get; set; }

        public bool IsUnderline { get; set; }

        public string FontColor { get; set; }

        public FontAlignment Alignment { get; set; }

        public bool HorizontalScalingIsEnabled { get; set; }

        public int HorizontalScaling { get; set; }

        public int? LineSpace { get; set; }

        public int? WordSpace { get; set; }

        public FontOrientation Orientation { get; set; }

        public bool ShadowEffectIsEnabled { get; set; }

        public string ShadowColor { get; set; }

        public int? ShadowOffsetX { get; set; }

        public int? ShadowOffsetY { get; set; }

        /// <summary>
        /// Returns a new, separate FontModel with every property copied across. Clone, Load,
        /// LoadCore and Save each list the same properties, so a property added to one of them must
        /// be added to all four or it will be lost in that path.
        /// </summary>
        public IWritableFont Clone()
        {
            return new FontModel
                       {
                           FontType = FontType,
                           IsMonospaced = IsMonospaced,
                           FontName = FontName,
                           FontSize = FontSize,
                           IsBold = IsBold,
                           IsItalic = IsItalic,
                           IsUnderline = IsUnderline,
                           FontColor = FontColor,
                           Alignment = Alignment,
                           HorizontalScalingIsEnabled = HorizontalScalingIsEnabled,
                           HorizontalScaling = HorizontalScaling,
                           LineSpace = LineSpace,
                           WordSpace = WordSpace,
                           Orientation = Orientation,
                           ShadowEffectIsEnabled = ShadowEffectIsEnabled,
                           ShadowColor = ShadowColor,
                           ShadowOffsetX = ShadowOffsetX,
                           ShadowOffsetY = ShadowOffsetY
                       };
        }

        #endregion

        #region IReadonlyFont 成员

        /// <summary>
        /// The explicit IReadonlyFont implementation hands back the same writable copy produced by
        /// the public Clone, so both interfaces return an independent FontModel.
        /// </summary>
        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        #endregion

        /// <summary>
        /// Overwrites every property of this instance from font. It does not check for null, so a
        /// null font throws a NullReferenceException on the first property read. It is public so an
        /// existing model can be refreshed in place, and the copy constructor also relies on it.
        /// </summary>
        public void Load(IReadonlyFont font)
        {
            FontType = font.FontType;
            IsMonospaced = font.IsMonospaced;
            FontName = font.FontName;
            FontSize = font.FontSize;
            IsBold = font.IsBold;
            IsItalic = font.IsItalic;
            IsUnderline = font.IsUnderline;
            FontColor = font.FontColor;
            Alignment = font.Alignment;
            HorizontalScalingIsEnabled = font.HorizontalScalingIsEnabled;
            HorizontalScaling = font.HorizontalScaling;
            LineSpace = font.LineSpace;
            WordSpace = font.WordSpace;
            Orientation = font.Orientation;
            ShadowEffectIsEnabled = font.ShadowEffectIsEnabled;
            ShadowColor = font.ShadowColor;
            ShadowOffsetX = font.ShadowOffsetX;
            ShadowOffsetY = font.ShadowOffsetY;
        }

        /// <summary>
        /// Values not set here keep their type defaults. For example, HorizontalScalingIsEnabled
        /// stays false even though HorizontalScaling is 100, and the bold, italic and shadow flags
        /// stay off. Spacing and shadow offsets are set to 0 rather than left null.
        /// </summary>
        public static FontModel Default()
        {
            return new FontModel
                       {
                           FontType = FontType.Vector,
                           FontName = GetFontName(),
                           FontSize = 16D,
                           FontColor = "#FF000000",
                           HorizontalScaling = 100,
                           ShadowColor = "#FF000000",
                           LineSpace = 0,
                           WordSpace = 0,
                           ShadowOffsetX = 0,
                           ShadowOffsetY = 0
                       };
        }

        /// <summary>
        /// Because of the null-conditional operator, this returns null when no project is open.
        /// Default then produces a font with a null FontName.
        /// </summary>
        public static string GetFontName()
        {
            return HmiServices.ProjectService.CurrentProject
                              ?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
        }

        /// <summary>
        /// Checks the record for null, then fills a fresh instance through LoadCore.
        /// </summary>
        [NotNull]
        public static FontModel Load([NotNull] FontInfoDto fontInfoDto)
        {
            if (fontInfoDto == null)
            {
                throw new ArgumentNullException("fontInfoDto");
            }
            var d = new FontModel();
            d.LoadCore(fontInfoDto);
            return d;
        }

        private void LoadCore([NotNull] FontInfoDto fontInfoDto)
        {
            if (fontInfoDto == null)
            {
                throw new ArgumentNullException("fontInfoDto");
            }
            // 版本号为0时的兼容处理
            if (fontInfoDto.Version < 1)
            {
                if (fontInfoDto.FontType == FontTypeDto.Vector)
                {
                    // For records older than version 1, a vector font saved with this exact
                    // hard-coded face name is switched to the project's configured face name. If
                    // no project is open, or the configured name is empty, the stored name is
                    // kept. The change is written into the passed record itself. The comparison is
                    // case-sensitive, and a null FontName in such a record throws here.
                    if (fontInfoDto.FontName.Equals("Microsoft YaHei"))
                    {
                        var fontName = HmiServices.ProjectService.CurrentProject
                                                  ?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
                        if (!string.IsNullOrEmpty(fontName))
                        {
                            fontInfoDto.FontName = fontName;
                        }
                    }
                }
            }
            // Enum-typed fields go through FromDto conversions. The other fields, including the
            // nullable spacing and offsets, are copied unchanged.
            FontType = fontInfoDto.FontType.FromDto();
            IsMonospaced = fontInfoDto.IsMonospaced;
            FontName = fontInfoDto.FontName;
            FontSize = fontInfoDto.FontSize;
            IsBold = fontInfoDto.IsBold;
            IsItalic = fontInfoDto.IsItalic;
            IsUnderline = fontInfoDto.IsUnderline;
            FontColor = fontInfoDto.FontColor;
            Alignment = fontInfoDto.Alignment.FromDto();
            HorizontalScalingIsEnabled = fontInfoDto.HorizontalScalingIsEnabled;
            HorizontalScaling = fontInfoDto.HorizontalScaling;
            LineSpace = fontInfoDto.LineSpace;
            WordSpace = fontInfoDto.WordSpace;
            Orientation = fontInfoDto.Orientation.FromDto();
            ShadowEffectIsEnabled = fontInfoDto.ShadowEffectIsEnabled;
            ShadowColor = fontInfoDto.ShadowColor;
            ShadowOffsetX = fontInfoDto.ShadowOffsetX;
            ShadowOffsetY = fontInfoDto.ShadowOffsetY;
        }

        /// <summary>
        /// Convenience overload that fills a new record, so the result always carries Version 1.
        /// </summary>
        [NotNull]
        public FontInfoDto Save()
        {
            var d = new FontInfoDto();
            Save(d);
            return d;
        }

        /// <summary>
        /// Writes into a record supplied by the caller. Only the listed fields are overwritten;
        /// anything else in the record keeps its value.
        /// </summary>
        public void Save([NotNull] FontInfoDto fontInfoDto)
        {
            if (fontInfoDto == null)
            {
                throw new ArgumentNullException("fontInfoDto");
            }
            fontInfoDto.FontType = FontType.ToDto();
            fontInfoDto.IsMonospaced = IsMonospaced;
            fontInfoDto.FontName = FontName;
            fontInfoDto.FontSize = FontSize;
            fontInfoDto.IsBold = IsBold;
            fontInfoDto.IsItalic = IsItalic;
            fontInfoDto.IsUnderline = IsUnderline;
            fontInfoDto.FontColor = FontColor;
            fontInfoDto.Alignment = Alignment.ToDto();
            fontInfoDto.HorizontalScalingIsEnabled = HorizontalScalingIsEnabled;
            fontInfoDto.HorizontalScaling = HorizontalScaling;
            fontInfoDto.LineSpace = LineSpace;
            fontInfoDto.WordSpace = WordSpace;
            fontInfoDto.Orientation = Orientation.ToDto();
            fontInfoDto.ShadowEffectIsEnabled = ShadowEffectIsEnabled;
            fontInfoDto.ShadowColor = ShadowColor;
            fontInfoDto.ShadowOffsetX = ShadowOffsetX;
            fontInfoDto.ShadowOffsetY = ShadowOffsetY;
            // Stamping version 1 means that when this record is loaded again, LoadCore skips the
            // legacy face-name substitution.
            fontInfoDto.Version = 1;
        }
    }
}
