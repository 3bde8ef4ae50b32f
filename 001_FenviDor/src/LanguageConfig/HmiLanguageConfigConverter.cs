/*
 * Builds a language configuration DTO from the source HMI's extended info and the project's
 * per-language default font list, and supplies the output file name for it. CreateDto fails with
 * ArgumentNullException if the HMI info, its extended info or the font list is missing. It then
 * adds one language entry per text library language, numbered from 1. Each entry's font settings
 * are copied from the font list entry one position lower.
 */
using System;
using System.Globalization;
using Torvoto;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Models.HMI;
using Hmi.DtoExport;
using Fd2000Conversion;

namespace LanguageConfig
{
    internal class HmiLanguageConfigConverter : DtoExporter<LanguageConfigInfoDto>
    {
        protected override LanguageConfigInfoDto CreateDto(HmiProjectConverter context)
        {
            var hmiInfo = context.SourceHmi.Info;
            if (hmiInfo == null)
            {
                throw new ArgumentNullException("hmiInfo");
            }
            HmiExtInfo extInfo = hmiInfo.ExtInfo;
            if (extInfo == null)
            {
                throw new ArgumentNullException("extInfo");
            }

            var defaultLangFontInfo = context.SourceProject.DefaultLangFontInfo;
            if (defaultLangFontInfo == null)
            {
                throw new ArgumentNullException("defaultLangFontInfo");
            }
            LanguageConfigInfoDto languageConfigInfo = LanguageConfigInfoDto.Default();
            // DefaultLanguage is zero-based while SN values start at 1, so adding one points at
            // the matching entry; for example, DefaultLanguage 0 selects SN 1.
            languageConfigInfo.DefaultLanguageInfoSN = extInfo.DefaultLanguage + 1;

            // Runs TextLibraryLanguage times, so zero or a negative count leaves LanguageInfos
            // empty; the font list must hold at least that many entries.
            for (int index = 1; index <= extInfo.TextLibraryLanguage; index++)
            {
                LanguageInfoDto languageInfo = new LanguageInfoDto();
                languageInfo.SN = index;
                // Each entry gets the LCID of the zh-CN culture, whatever its index.
                languageInfo.Lcid = new CultureInfo("zh-CN").LCID;
                languageInfo.FontInfo = FontInfoDto.Default();
                // Subtracting one maps the 1-based SN to the zero-based font list position, so SN
                // 1 reads entry 0.
                VectorFont font = defaultLangFontInfo[index - 1];

                #region FontInfo

                FontInfoDto fontInfo = languageInfo.FontInfo;
                // A true FontType marks a vector font; false marks a system font.
                fontInfo.FontType = (font.FontType)
                             ? FontTypeDto.Vector
                             : FontTypeDto.Library;
                fontInfo.IsItalic = font.VectorFontItalic;
                fontInfo.IsBold = font.VectorFontBold;
                fontInfo.FontName = OutputCategoryFactory.GetFontName(font.VectorFontName);
                fontInfo.FontSize = font.VectorFontSize;
                // The converted color depends on the context's OutputCategory as well as the
                // source color.
                fontInfo.FontColor = OutputCategoryFactory.GetFontColor(font.VectorFontColor, context.OutputCategory);
                //FontAlignment
                switch (font.VectorFontAlign)
                {
                    case 0:
                        fontInfo.Alignment = FontAlignmentDto.Left;
                        break;
                    case 1:
                        fontInfo.Alignment = FontAlignmentDto.Center;
                        break;
                    case 2:
                        fontInfo.Alignment = FontAlignmentDto.Right;
                        break;
                }

                #endregion

                languageConfigInfo.LanguageInfos.Add(languageInfo);
            }
            return languageConfigInfo;
        }

        protected override string GetFileName(HmiProjectConverter context)
        {
            var directoryName = new DirectoryName(context.OutputDirectory);

            // The file name is resolved by HmiPathManager from the output directory.
            return (string)HmiPathManager.Configurations.GetLanguageConfigFileName(directoryName);
        }
    }
}
