/*
 * Builds the language configuration DTO from a converted HMI project, with one language entry per
 * text library language and font settings copied from the project's default language font list at
 * the same position. GetFileName gives the file name for that configuration inside the converter's
 * output directory.
 */
using System;
using System.Globalization;
using DtoMapping;
using Fd2000Conversion;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.HMI;
using FenviDor.Models.HMI;

namespace HmiLanguageConfigs
{
    class HmiLanguageConfigConverter : DtoFileSaver<LanguageConfigInfoDto>
    {
        protected override LanguageConfigInfoDto BuildDto(HmiProjectConverter o)
        {
            var hmiInfo = o.SourceHmi.Info;
            // Each missing source object stops the conversion with an ArgumentNullException that
            // names it, so no partial configuration is built.
            if (hmiInfo == null)
            {
                throw new ArgumentNullException("hmiInfo");
            }
            var hmiExtInfo = (HmiExtInfo)hmiInfo.ExtInfo;
            if (hmiExtInfo == null)
            {
                throw new ArgumentNullException("extInfo");
            }
            // The cast throws InvalidCastException if the source project is not an EvProject.
            var extInfo = ((EvProject)o.SourceProject).DefaultLangFontInfo;
            if (extInfo == null)
            {
                throw new ArgumentNullException("defaultLangFontInfo");
            }

            var defaultLangFontInfo = LanguageConfigInfoDto.Default();
            // The default index is zero-based, while entry numbers start at 1, so DefaultLanguage
            // 0 selects the entry with SN 1.
            defaultLangFontInfo.DefaultLanguageInfoSN = hmiExtInfo.DefaultLanguage + 1;
            // A TextLibraryLanguage of zero or less adds no entries.
            for (var i = 1; i <= hmiExtInfo.TextLibraryLanguage; i++)
            {
                var languageInfo = new LanguageInfoDto
                                       {
                                           SN = i,
                                           Lcid = new CultureInfo("zh-CN").LCID,
                                           FontInfo = FontInfoDto.Default()
                                       };
                // SN 3 reads element 2, so the font list needs at least TextLibraryLanguage items.
                var font = extInfo[i - 1];
                // True means the 16-bit vector font, and false means a TrueType font.
                languageInfo.FontInfo.FontType = font.FontType ? FontTypeDto.Vector16 : FontTypeDto.TrueType;
                languageInfo.FontInfo.FontName =
                    ValueNormalizer.NormalizeFontName(font.VectorFontName);
                languageInfo.FontInfo.FontSize = font.VectorFontSize;
                languageInfo.FontInfo.IsBold = font.VectorFontBold;
                languageInfo.FontInfo.FontColor =
                    ValueNormalizer.NormalizeColorOrLog(font.VectorFontColor, o.OutputCategory);
                languageInfo.FontInfo.IsItalic = font.VectorFontItalic;
                // Any value other than 0, 1 or 2 keeps the alignment set by FontInfoDto.Default().
                switch (font.VectorFontAlign)
                {
                    case 0:
                        languageInfo.FontInfo.Alignment = FontAlignmentDto.Left;
                        break;
                    case 1:
                        languageInfo.FontInfo.Alignment = FontAlignmentDto.Right;
                        break;
                    case 2:
                        languageInfo.FontInfo.Alignment = FontAlignmentDto.Center;
                        break;
                }
                defaultLangFontInfo.LanguageInfos.Add(languageInfo);
            }
            return defaultLangFontInfo;
        }

        protected override string GetFileName(HmiProjectConverter o)
        {
            return (string)HmiPathManager.Configurations.GetLanguageConfigFileName(new DirectoryName(o.OutputDirectory));
        }
    }
}
