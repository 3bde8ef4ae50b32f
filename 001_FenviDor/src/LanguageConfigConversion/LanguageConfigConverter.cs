/*
 * Builds a project's language configuration from its HMI extended info and per-language default
 * font settings, and takes the config file name from the project path. The number of languages
 * comes from the text library setting. Each language entry copies its font from the matching slot
 * of the project's default font list.
 */
using System;
using System.Globalization;
using Torvoto;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Models.HMI;
using FenviDor.Workbench;

namespace LanguageConfigConversion
{
    internal class LanguageConfigConverter : LanguageConfigConverterBase<LanguageConfigInfoDto>
    {
        protected override string GetConfigFileName(ProjectObject o)
        {
            return (string) HmiPathManager.Configurations.GetLanguageConfigFileName(new DirectoryName((string) o.ProjectPath));
        }

        protected override LanguageConfigInfoDto BuildLanguageConfig(ProjectObject o)
        {
            // Missing HMI info, extended info or default font list stops the build with an
            // ArgumentNullException.
            var hmiInfo = o.Hmi.Info ?? throw new ArgumentNullException("hmiInfo");
            var extInfo = hmiInfo.ExtInfo ?? throw new ArgumentNullException("extInfo");
            var defaultLangFontInfo = ((EvProject) o.Project).DefaultLangFontInfo ?? throw new ArgumentNullException("defaultLangFontInfo");

            var ret = LanguageConfigInfoDto.Default();
            // The stored default language counts from 0 while SN counts from 1, so DefaultLanguage
            // 0 points to SN 1.
            ret.DefaultLanguageInfoSN = extInfo.DefaultLanguage + 1;
            // A count of zero or less adds no languages.
            for (int i = 1; i <= extInfo.TextLibraryLanguage; i++)
            {
                var lanInfo = new LanguageInfoDto
                {
                    SN = i,
                    Lcid = new CultureInfo("zh-CN").LCID,
                    FontInfo = FontInfoDto.Default(),
                };

                // SN i reads slot i-1, so the font list needs at least TextLibraryLanguage
                // entries.
                var font = defaultLangFontInfo[i - 1];

                // True selects a vector font and false a system font.
                lanInfo.FontInfo.FontType = (font.FontType ? FenviDor.Models.HMI.FontTypeDto.Vector : FenviDor.Models.HMI.FontTypeDto.System);
                lanInfo.FontInfo.FontName = FontValueConverter.ToFontName((string) font.VectorFontName);
                lanInfo.FontInfo.FontSize = (double) font.VectorFontSize;
                lanInfo.FontInfo.FontColor = FontValueConverter.ToFontColor((string) font.VectorFontColor, (IOutputCategory) o.OutputCategory);
                lanInfo.FontInfo.IsBold = (bool) font.VectorFontBold;
                lanInfo.FontInfo.IsItalic = (bool) font.VectorFontItalic;

                // Values other than 0, 1 and 2 keep the alignment set by FontInfoDto.Default().
                switch ((int) font.VectorFontAlign)
                {
                    case 0:
                        lanInfo.FontInfo.Alignment = FenviDor.Models.HMI.FontAlignmentDto.Left;
                        break;

                    case 1:
                        lanInfo.FontInfo.Alignment = FenviDor.Models.HMI.FontAlignmentDto.Right;
                        break;

                    case 2:
                        lanInfo.FontInfo.Alignment = FenviDor.Models.HMI.FontAlignmentDto.Center;
                        break;
                }

                ret.LanguageInfos.Add(lanInfo);
            }

            return ret;
        }
    }
}
