/*
 * Builds the language configuration for an HMI conversion from the project's default font list and
 * the HMI's extended info, producing one language entry with font settings for each configured
 * language. It also resolves which configuration file the result belongs to, using the project
 * path. Both overrides read only from the ConversionContext passed in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FenviDor.Models.HMI;
using FenviDor.HMI;
using FenviDor.Workbench;
using FenviDor.Hmi.Transform.Fd2000.Data;
using System.Globalization;

namespace App.FontConfig
{
    internal class LanguageConfigTransformer : ConfigTransformBase<LanguageConfigInfoDto>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override LanguageConfigInfoDto BuildLanguageConfig(ConversionContext o)
        {
            // A missing HMI info, extended info or default font list throws ArgumentNullException
            // before any DTO is created.
            HmiInfo hmiInfo = o.Hmi.Info;
            if (hmiInfo == null)
            {
                throw new ArgumentNullException("hmiInfo");
            }
            HmiExtInfo extInfo = hmiInfo.ExtInfo;
            if (extInfo == null)
            {
                throw new ArgumentNullException("extInfo");
            }


            EvProject project = o.EvProject;
            List<VectorFont> defaultLangFontInfo = project.DefaultLangFontInfo;
            if (defaultLangFontInfo == null)
            {
                throw new ArgumentNullException("defaultLangFontInfo");
            }

            LanguageConfigInfoDto languageConfigInfoDto = LanguageConfigInfoDto.Default();
            // DefaultLanguage is converted to the one-based serial numbers used below, so a stored
            // 0 selects SN 1.
            languageConfigInfoDto.DefaultLanguageInfoSN = extInfo.DefaultLanguage + 1;
            var count = extInfo.TextLibraryLanguage;//语言总数
            // Entry i reads font i-1, so a count of 3 gives SNs 1, 2 and 3 from fonts 0, 1 and 2.
            // The font list must hold at least count entries or the indexer throws, and a count of
            // zero yields an empty language list.
            for (int i = 1; i <= count; ++i)//languageId sn=1,2,3
            {
                // Every entry gets the zh-CN LCID, whatever its serial number.
                LanguageInfoDto languageInfoDto = new LanguageInfoDto { SN = i, Lcid = new CultureInfo("zh-CN").LCID, FontInfo = FontInfoDto.Default() };
                FontInfoDto fontInfoDto = languageInfoDto.FontInfo;
                VectorFont vectorFont = defaultLangFontInfo[i - 1];
                // A true FontType flag maps to a vector font and false maps to a bitmap font.
                fontInfoDto.FontType = vectorFont.FontType ? FontTypeDto.Vector : FontTypeDto.Bitmap;
                fontInfoDto.FontName = TextUtility.ConvertFontName(vectorFont.VectorFontName);
                fontInfoDto.FontSize = vectorFont.VectorFontSize;
                fontInfoDto.FontColor = TextUtility.ConvertColor(vectorFont.VectorFontColor, o.OutputCategory);
                fontInfoDto.IsBold = vectorFont.VectorFontBold;
                fontInfoDto.IsItalic = vectorFont.VectorFontItalic;
                // Only 0, 1 and 2 are mapped; any other value keeps the alignment that
                // FontInfoDto.Default() set.
                switch (vectorFont.VectorFontAlign)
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
                languageConfigInfoDto.LanguageInfos.Add(languageInfoDto);
            }
            return languageConfigInfoDto;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetConfigFileName(ConversionContext o)
        {
            // The HMI path manager derives the language config file name from the project
            // directory, and the result is cast to string.
            return (string)FenviDor.Hmi.HmiPathManager.Configurations.GetLanguageConfigFileName(new Torvoto.DirectoryName(o.ProjectPath));
        }


    }
}
