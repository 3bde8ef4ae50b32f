/*
 * Builds the Text structure and the font-and-text runs for static text graphics. GetStaticText and
 * GetTextRuns branch on IsLanguageIndependent. The independent path takes one effective text from
 * EffectiveTextManager. The dependent path walks the configured languages and picks each one's
 * content by LanguageSN, falling back to the language font, a default TxtPrm or empty text when a
 * language has none. The TStr is resolved by UsingType from labels, the text library or a string
 * table, and may be reused from the static TextCache. The run methods are lazy iterators, so their
 * lookups and errors happen during enumeration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Font;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Models.HMI;
using FenviDor.DAL;
using FontRecords;
using FontConversion;
using BuildServices;
using Torvoto.Annotations;
using FontItems;
using TextBuilding;
using MirrorText;
using BuildContexts;

namespace StaticTextRendering
{
    internal static class StaticTextBuilder
    {


        /// <summary>
        /// Shared by every call in the process. Entries are added only in BuildStaticText under the
        /// caller's string key, and nothing here removes them, so a key keeps returning the first
        /// TStr built for it.
        /// </summary>
        public static Dictionary<string, TStr> TextCache = new();//用于缓存TStr的字典
        /// <summary>
        /// Starts false, so until it is set every BuildStaticText call resolves the TStr afresh
        /// even when a key is supplied.
        /// </summary>
        public static bool CacheEnabled = false; //是否启用TStr缓存机制

        /// <summary>
        /// 文本对象进行翻译并构建Structs对象
        /// </summary>
        /// <param name="info"></param>
        /// <param name="buildContext"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Text GetStaticText(this object model, object info, object buildContext, object context)
        {
            // model must be a StaticTextNormalModel or the cast throws. The language-independent
            // path builds from info and passes its UniqueId as a string to BuildText, ignoring
            // context. The other path uses model and takes context as the optional cache key.
            if (((StaticTextNormalModel)model).IsLanguageIndependent)
            {
                //语言无关文本构建
                return BuildLanguageIndependentText(info, buildContext);
            }
            else
            {
                //语言有关文本构建
                return BuildStaticText(model, buildContext, context);
            }
        }

        public static IEnumerable<FontText> GetTextRuns(this object model, object info, object buildContext)
        {
            if (((StaticTextNormalModel)model).IsLanguageIndependent)
            {
                // Same split as GetStaticText. The language-independent branch reads info as a
                // StaticTextModel and yields one run. Otherwise the runs come from the model's own
                // per-language contents.
                return GetLibraryTextRuns((StaticTextModel)info, (IBuildContext)buildContext);
            }
            return GetLanguageTextRuns((StaticTextNormalModel)model, (IBuildContext)buildContext);
        }

        private static TStr GetStaticTextNormalStructs(this object a, object buildContext)
        {
            // Each branch re-casts a to StaticTextNormalModel; a UsingType matching none of the
            // three branches throws below.
            if (((StaticTextNormalModel)a).UsingType == StaticTextUsingType.Label)
            {
                // Label text comes from the model itself, so a library item is first built from
                // its per-language label contents and then turned into a TStr by the library
                // service.
                return ResolveLibraryTStr(a, buildContext);
            }
            else if (((StaticTextNormalModel)a).UsingType == StaticTextUsingType.TextLib)
            {
                return ((IBuildContext)buildContext).Services.TextLibraryService().GetTStr(((StaticTextNormalModel)a).TextLibId, ((StaticTextNormalModel)a).TextStatusSN, false);
            }
            else if (((StaticTextNormalModel)a).UsingType == StaticTextUsingType.StringTable)
            {
                return ((IBuildContext)buildContext).Services.TextLibraryService().GetStringTableTStr((IBuildContext)buildContext, ((StaticTextNormalModel)a).SelectedStringTableName, ((StaticTextNormalModel)a).StringIdType, ((StaticTextNormalModel)a).SelectedStringId, ((StaticTextNormalModel)a).SelectedStringIdAddress, false);
            }
            else
            {
                throw new InvalidOperationException("文本使用方式异常:" + ((StaticTextNormalModel)a).UsingType.ToString());//没有匹配方式
            }
        }

        private static TStr ResolveLibraryTStr(object a, object info)
        {
            // The build context serves both as the service source and as the info argument.
            // TextLibraryContext() is passed as the context that BuildTxtLibItm casts to
            // MirrorCharMap, so it must be one.
            return ((IBuildContext)info).Services.TextLibraryService().GetTStr(BuildTxtLibItm(a, ((IBuildContext)info).Services.TextLibraryContext(), info));
        }

        private static TxtLibItm BuildTxtLibItm(this object a, object context, object info)
        {
            TxtLibItm txtLibItm = new TxtLibItm();
            txtLibItm._lang = new TLangStrOffsTab();
            // One reference is added per configured language, in ascending Id order,
            // so the text library item always has a slot for each language.
            foreach (IReadonlyLanguageConfigItem configItem in ((IBuildContext)info).Services.LanguageService().Languages.OrderBy(lang => lang.Id))
            {
                //对各语言行字典中没有的语言进行黑文本添加
                StaticTextNormalModel thisEditInfo = (StaticTextNormalModel)a;
                // SingleOrDefault yields null when no content matches the language and throws if
                // two contents share one LanguageSN.
                StaticTextContentModel thisItemInfo;
                //尝试获取内容信息为对应文本项语言SN的元素
                thisItemInfo = thisEditInfo.StaticTextContentInfos.SingleOrDefault(t => t.LanguageSN == configItem.Id);
                // Only LabelContent of the placeholder is read below, so a language without
                // content contributes an empty string.
                if (thisItemInfo == null)//没有该语言类型文本，则添加黑色无换行无字体图表的文本
                {
                    //添加黑文本
                    thisItemInfo = new StaticTextContentModel { LabelContent = string.Empty, LanguageSN = configItem.Id, Position = new StaticTextTagPositionModel(), FontStyleInfo = new NewFontWithFontStyleData(new NewFontWithFontStyleDto { Font = NewFontDto.Default() }) };
                }
                // Each label is converted through the MirrorCharMap before its reference is added.
                txtLibItm._lang.References.Add(TextStructBuilder.ToLangStr(thisItemInfo.LabelContent, (MirrorCharMap)context));//添加内容offset
            }
            return txtLibItm;
        }

        private static Text BuildStaticText(this object a, object buildContext, object context)
        {
            Text textStructs = new Text();
            // Sorting by Id makes Fonts[i] and TxtPrms[i] belong to the i-th language, in the same
            // order BuildTxtLibItm uses for the label strings. For example, languages with Ids 3,
            // 1, 2 fill index 0 from Id 1, index 1 from Id 2 and index 2 from Id 3.
            using (IEnumerator<IReadonlyLanguageConfigItem> enumerator = ((IBuildContext)buildContext).Services.LanguageService().Languages.OrderBy(lang => lang.Id).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IReadonlyLanguageConfigItem item = enumerator.Current;
                    StaticTextContentModel dataItemInfo = ((StaticTextNormalModel)a).StaticTextContentInfos.SingleOrDefault(t => t.LanguageSN == item.Id);
                    // A language with content gets its converted content font style; one without
                    // content falls back to the language's configured font.
                    textStructs.Fonts.Add(dataItemInfo != null ? FontInfoConverter.ConvertToTFont(dataItemInfo.FontStyleInfo, buildContext) : FontMapper.BuildTFont(item.Font, buildContext));
                    // When per-language positions are allowed, each language uses its own
                    // content's position, or TxtPrm.Default() if it has no content. Otherwise
                    // every language gets the model's single TagPosition.
                    if (((StaticTextNormalModel)a).AllowSetLabelPosition)
                    {
                        textStructs.TxtPrms.Add(dataItemInfo != null ? CreateTxtPrm(dataItemInfo.Position) : TxtPrm.Default());
                    }
                    else
                    {
                        textStructs.TxtPrms.Add(CreateTxtPrm(((StaticTextNormalModel)a).TagPosition));
                    }
                }
            }
            // context must be a string or null; any other object makes this cast throw.
            string cacheKey = (string)context;
            // A null or empty key, or a disabled cache, skips caching entirely and resolves the
            // TStr on every call.
            if (string.IsNullOrEmpty(cacheKey) || !CacheEnabled)
            {
                textStructs._str = GetStaticTextNormalStructs(a, buildContext);
            }
            else if (TextCache.ContainsKey(cacheKey))
            {
                // A hit reuses the stored TStr instance without consulting this model, so the key
                // alone decides the string. The fonts and positions above are still rebuilt each
                // time.
                textStructs._str = TextCache[cacheKey];
            }
            else
            {
                TStr tStr = GetStaticTextNormalStructs(a, buildContext);
                textStructs._str = tStr;
                TextCache.Add(cacheKey, tStr);
            }
            return textStructs;
        }

        private static Text BuildLanguageIndependentText(object info, object buildContext)
        {
            // The readonly text is read from the NormalInfo of info, so info must implement
            // IStaticTextModel as well as being a GraphicBaseModel.
            return TextStructBuilder.BuildText(GetReadonlyText(info, ((IBuildContext)buildContext).Services.LanguageService(), ((IBuildContext)buildContext).Services.TextLibraryService()), (IBuildContext)buildContext, ((GraphicBaseModel)info).UniqueId.ToString());
        }

        private static IEnumerable<FontText> GetLanguageTextRuns(this StaticTextNormalModel info, IBuildContext buildContext)
        {
            switch (info.UsingType)
            {
                case StaticTextUsingType.TextLib:
                    // Unlike BuildStaticText, languages are taken in the service's own order here.
                    // A language whose library text is null or empty yields no run.
                    foreach (IReadonlyLanguageConfigItem item in buildContext.Services.LanguageService().Languages)
                    {
                        StaticTextContentModel content = info.StaticTextContentInfos.SingleOrDefault(t => t.LanguageSN == item.Id);
                        string text = TextLibraryExtensions.TryGetText(buildContext.Services.TextLibraryService(), info.TextLibId, info.TextStatusSN, item.Id);
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        if (content != null)
                        {
                            // A content entry supplies its font, resolved through GetFontInfo and
                            // adapted to the editable font interface. Without content, the
                            // language's configured font is used as is.
                            yield return new FontText(new NewFontInfoToEditableFontInfoAdapter(GetFontInfo(content.FontStyleInfo, buildContext)), text);
                        }
                        else
                        {
                            yield return new FontText(item.Font, text);
                        }
                    }
                    break;
                case StaticTextUsingType.Label:
                    // Every content yields a run with its label, empty labels included, with no
                    // check against the configured languages.
                    foreach (StaticTextContentModel content in info.StaticTextContentInfos)
                    {
                        yield return new FontText(new NewFontInfoToEditableFontInfoAdapter(GetFontInfo(content.FontStyleInfo, buildContext)), content.LabelContent);
                    }
                    break;
                case StaticTextUsingType.StringTable:
                    // Each content font is paired with every language's string table text. With 2
                    // contents and 3 languages that all have text, this loop yields 6 runs, and
                    // the loop after it adds 3 more using each language's own font.
                    foreach (StaticTextContentModel content in info.StaticTextContentInfos)
                    {
                        NewFontInfoToEditableFontInfoAdapter contentFont = new NewFontInfoToEditableFontInfoAdapter(GetFontInfo(content.FontStyleInfo, buildContext));
                        foreach (IReadonlyLanguageConfigItem item in buildContext.Services.LanguageService().Languages)
                        {
                            string text = GetStringTableText(info, item.Id);
                            if (string.IsNullOrEmpty(text))
                            {
                                continue;
                            }
                            yield return new FontText(contentFont, text);
                        }
                    }
                    foreach (IReadonlyLanguageConfigItem language in buildContext.Services.LanguageService().Languages)
                    {
                        NewFontDto fontDto;
                        // The whole copy of the language font into a NewFontDto sits inside the
                        // try. Any exception while reading its properties falls back to
                        // NewFontDto.Default() rather than ending the enumeration.
                        try
                        {
                            IReadonlyFont languageFont = language.Font;
                            fontDto = new NewFontDto
                            {
                                IsMonospaced = languageFont.IsMonospaced,
                                FontName = languageFont.FontName,
                                FontType = (FontTypeDto)languageFont.FontType,
                                FontSize = languageFont.FontSize,
                                FontColor = languageFont.FontColor,
                                IsBold = languageFont.IsBold,
                                IsItalic = languageFont.IsItalic,
                                Alignment = (FontAlignmentDto)languageFont.Alignment,
                                Advanced = new NewFontAdvancedSettingsDto
                                {
                                    UseHorizontalScaling = languageFont.HorizontalScalingIsEnabled,
                                    HorizontalScaling = languageFont.HorizontalScaling,
                                    LineSpace = languageFont.LineSpace.Value,
                                    WordSpace = languageFont.WordSpace.Value,
                                    UseShadow = languageFont.ShadowEffectIsEnabled,
                                    Shadow = new NewFontShadowSettingsDto
                                    {
                                        ShadowColor = languageFont.ShadowColor,
                                        ShadowOffsetX = languageFont.ShadowOffsetX.Value,
                                        ShadowOffsetY = languageFont.ShadowOffsetY.Value
                                    }
                                },
                                Version = 1
                            };
                        }
                        catch
                        {
                            fontDto = NewFontDto.Default();
                        }
                        NewFontInfoToEditableFontInfoAdapter languageFontInfo = new NewFontInfoToEditableFontInfoAdapter(new NewFontData(fontDto));
                        // Languages with no string table text are skipped, as in the loop above.
                        string text = GetStringTableText(info, language.Id);
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        yield return new FontText(languageFontInfo, text);
                    }
                    break;
                default:
                    // Because this method is an iterator, this exception surfaces only when the
                    // caller starts enumerating, not when GetTextRuns is called.
                    throw new InvalidOperationException("文本使用方式异常:" + info.UsingType.ToString());
            }
        }

        private static IEnumerable<FontText> GetLibraryTextRuns(StaticTextModel staticTextInfo, IBuildContext buildContext)
        {
            IReadonlyText text = GetReadonlyText(staticTextInfo, buildContext.Services.LanguageService(), buildContext.Services.TextLibraryService());
            // Yields exactly one run, whose font and text are those of the effective readonly
            // text.
            yield return new FontText(text.Font, text.Text);
        }

        private static INewFontInfo GetFontInfo(NewFontWithFontStyleData fontStyleInfo, IBuildContext buildContext)
        {
            // Without a font style, the stored Font is cast to INewFontInfo and a null Font
            // becomes the default font. With one, the style is looked up by FontStyleName and
            // copied into new font data.
            if (!fontStyleInfo.UseFontStyle)
            {
                return (INewFontInfo)fontStyleInfo.Font ?? new NewFontData(NewFontDto.Default());
            }
            return new NewFontData(buildContext.Services.FontStyleLibraryService().GetNewFontDataByFontStyleName(fontStyleInfo.FontStyleName).ToNewFontDto());
        }

        private static string GetStringTableText(StaticTextNormalModel info, int languageId)
        {
            // A constant id reads the single entry for that table, id and language.
            if (info.StringIdType == VariableType.Constant)
            {
                return StringTableDAL.GetStringTableContentDetail(info.SelectedStringTableName, info.SelectedStringId, languageId);
            }
            // For any other id type, the whole table for the language is loaded and every
            // non-empty LanguageText is concatenated with no separator. For example, rows "A", ""
            // and "B" give "AB".
            DataTable table = StringTableDAL.GetStringTableContentByTableNameAndLanguageSN(info.SelectedStringTableName, languageId);
            if (table == null)
            {
                return null;
            }
            // Starting from null leaves the result null when no row has text. Callers treat that
            // like an empty string through IsNullOrEmpty.
            string joined = null;
            foreach (DataRow row in table.Rows)
            {
                object value = row["LanguageText"];
                // A DBNull cell becomes an empty string here and is skipped.
                string rowText = value != null ? value.ToString() : null;
                if (string.IsNullOrEmpty(rowText))
                {
                    continue;
                }
                joined += rowText;
            }
            return joined;
        }

        [NotNull]
        private static IReadonlyText GetReadonlyText(object a, [NotNull] IReadonlyLanguageConfigService languageConfigurationService, [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            // a must implement IStaticTextModel. Its NormalInfo is wrapped in a writable-text
            // adapter before EffectiveTextManager picks the effective text.
            return EffectiveTextManager.GetReadonlyText(new StaticTextWritableTextModelAdapter(((IStaticTextModel)a).NormalInfo), 1, languageConfigurationService, textLibraryService);
        }
#nullable disable
        /// <summary>
        /// Horizontal and vertical placement are ORed onto the new TxtPrm's flag as separate bits.
        /// Left and Top add nothing; Right adds 512, horizontal Center 256, Bottom 8192 and
        /// vertical Center 4096. So Right with vertical Center gives 512 | 4096 = 4608, and any
        /// other enum value throws InvalidEnumArgumentException.
        /// </summary>
        private static TxtPrm CreateTxtPrm(this object a)
        {
            StaticTextTagPositionModel positionInfo = (StaticTextTagPositionModel)a;
            TxtPrm result = new TxtPrm();
            switch (positionInfo.LeftRightPosition)
            {
                case StaticTextLabelLeftRightPosition.Left:
                    result._flag |= 0;
                    break;
                case StaticTextLabelLeftRightPosition.Right:
                    result._flag |= 512u;
                    break;
                case StaticTextLabelLeftRightPosition.Center:
                    result._flag |= 256u;
                    break;
                default:
                    throw new InvalidEnumArgumentException("positionInfo.LeftRightPosition", (int)positionInfo.LeftRightPosition, typeof(StaticTextLabelLeftRightPosition));
            }
            // Convert.ToUInt16 throws OverflowException for a margin below 0 or above 65535, so
            // both margins must fit that range.
            result._horizMargin = Convert.ToUInt16(positionInfo.LeftMargin);
            switch (positionInfo.TopBottomPosition)
            {
                case StaticTextLabelTopBottomPosition.Top:
                    result._flag |= 0;
                    break;
                case StaticTextLabelTopBottomPosition.Bottom:
                    result._flag |= 8192u;
                    break;
                case StaticTextLabelTopBottomPosition.Center:
                    result._flag |= 4096u;
                    break;
                default:
                    throw new InvalidEnumArgumentException("positionInfo.TopBottomPosition", (int)positionInfo.TopBottomPosition, typeof(StaticTextLabelTopBottomPosition));
            }
            result._vertMargin = Convert.ToUInt16(positionInfo.TopMargin);
            return result;
        }
    };
}
