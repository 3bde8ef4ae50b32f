/*
 * Builds the language configuration DTO from a project's HMI settings and hands ConverterBase both
 * the output file path and the DTO. One language entry is added per configured text-library
 * language. Each entry carries font settings from the project's default per-language font list,
 * and the default language is then recorded by serial number.
 */
using System;
using ICSharpCode.Core;
using Torvoto;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Workbench;

namespace LanguageConfigConversion
{
    internal class LanguageConfigTransform : ConverterBase<LanguageConfigInfoDto>
    {
        protected override string GetLanguageConfigPath(ConversionContext o)
        {
            return (string)HmiPathManager.Configurations.GetLanguageConfigFileName(new DirectoryName(o.Directory));
        }

        protected override LanguageConfigInfoDto ConvertToDto(ConversionContext o)
        {
            // The context's Info must be an Hmi and its Project an EvProject. Each required piece
            // is checked in turn, so a null one throws before any DTO is built.
            var hmiInfo = ((Hmi)o.Info).Info;
            if (hmiInfo == null)
            {
                throw new ArgumentNullException("hmiInfo");
            }
            var extInfo = (HmiExtInfo)hmiInfo.ExtInfo;
            if (extInfo == null)
            {
                throw new ArgumentNullException("extInfo");
            }
            var defaultLangFontInfo = ((EvProject)o.Project).DefaultLangFontInfo;
            if (defaultLangFontInfo == null)
            {
                throw new ArgumentNullException("defaultLangFontInfo");
            }
            var result = LanguageConfigInfoDto.Default();

            // Serial numbers run from 1 to TextLibraryLanguage and read defaultLangFontInfo at
            // index i - 1. The list therefore needs at least that many entries, and a count of 0
            // adds no languages.
            for (var i = 1; i <= extInfo.TextLibraryLanguage; i++)
            {
                var info = defaultLangFontInfo[i - 1];
                var languageInfoDto = new LanguageInfoDto();
                languageInfoDto.SN = i;
                languageInfoDto.Lcid = new System.Globalization.CultureInfo("zh-CN").LCID;
                var fontInfoDto = FontInfoDto.Default();

                // A true FontType selects vector fonts and false selects SimSum.
                fontInfoDto.FontType = info.FontType ? FontTypeDto.Vector : FontTypeDto.SimSum;
                fontInfoDto.FontName = TextResourceHelper.ConvertFontName(info.VectorFontName);
                fontInfoDto.FontSize = info.VectorFontSize;
                fontInfoDto.FontColor = TextResourceHelper.ConvertColor(info.VectorFontColor, o.OutputCategory);
                fontInfoDto.IsBold = info.VectorFontBold;
                fontInfoDto.IsItalic = info.VectorFontItalic;
                // Align codes other than 0, 1 and 2 keep whatever alignment FontInfoDto.Default()
                // set.
                switch (info.VectorFontAlign)
                {
                    case 0:
                        fontInfoDto.Alignment = FontAlignmentDto.Left;
                        break;
                    case 1:
                        fontInfoDto.Alignment = FontAlignmentDto.Right;
                        break;
                    case 2:
                        fontInfoDto.Alignment = FontAlignmentDto.Center;
                        break;
                }
                languageInfoDto.FontInfo = fontInfoDto;


                result.LanguageInfos.Add(languageInfoDto);
            }
            // DefaultLanguage is zero-based while serial numbers start at 1, so DefaultLanguage 0
            // maps to SN 1.
            result.DefaultLanguageInfoSN = extInfo.DefaultLanguage + 1;

            return result;
        }
    }
}
