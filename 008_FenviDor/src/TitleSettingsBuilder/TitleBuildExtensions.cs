/*
 * Turns an untyped title object into build data, once it is cast to a title settings model and
 * paired with a build context: per-language font and text pairs, text and language tuples, a text
 * library item, and a text entry with fonts and a string. Most methods branch on the title type.
 * TextPlug titles take their text from the text library by TextLibID, and DirectText titles use
 * each content info's own LabelContent. BuildTextEntry ends by calling ResolveTitleString, which
 * calls BuildTextLibraryItem for any type other than TextPlug. A wrong argument type makes the
 * casts throw.
 */
using System.Linq;
using Torvoto.Obdetor.Commons;
using FenviDor.Build.Common.Structs;

namespace TitleSettingsBuilder
{
    internal static class TitleBuildExtensions
    {
        /// <summary>
        /// 标题文本库分析
        /// </summary>
        public static System.Collections.Generic.IEnumerable<FontItems.FontText> EnumerateTitleFonts(this object title, object context)
        {
            // Because this method uses yield, the casts, the null check and the type switch run
            // only when enumeration starts, not when the method is called.
            FenviDor.Hmi.Models.TitleSettingModel info = (FenviDor.Hmi.Models.TitleSettingModel)title;
            BuildContexts.BuildContext buildContext = (BuildContexts.BuildContext)context;

            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            switch (info.Type)
            {
                case FenviDor.Hmi.TitleSettingType.TextPlug:
                    // Pairs come out in the order the language service lists its languages, with
                    // at most one pair per language.
                    foreach (var languageInfo in ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)buildContext.Services.GetLanguageServiceInstance()).Languages)
                    {
                        // SingleOrDefault throws if two content infos share a LanguageSN.
                        var item = info.TitleSettingContentInfos.SingleOrDefault(t => t.LanguageSN == languageInfo.Id);
                        // Reads status 0 of the library entry in the current language.
                        string labContent = (string)FenviDor.Hmi.TextLibrary.TextLibraryExtensions.TryGetText(
                            (FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)buildContext.Services.GetTextLibService(),
                            info.TextLibID, 0, languageInfo.Id);

                        // Languages with no library text are skipped, so there can be fewer pairs
                        // than configured languages.
                        if (string.IsNullOrEmpty(labContent))
                        {
                            continue;
                        }

                        // When the title has no content info for this language, the language's own
                        // font is used.
                        if (item == null)
                        {
                            yield return new FontItems.FontText((FenviDor.Hmi.Font.IReadonlyFont)languageInfo.Font, labContent);
                        }
                        else
                        {
                            yield return new FontItems.FontText(item.FontInfo, labContent);
                        }
                    }
                    break;
                case FenviDor.Hmi.TitleSettingType.DirectText:
                    // One pair per content info with no language lookup, so empty or null
                    // LabelContent is still yielded.
                    foreach (var item in info.TitleSettingContentInfos)
                    {
                        string labContent = item.LabelContent;
                        yield return new FontItems.FontText(item.FontInfo, labContent);
                    }
                    break;
                default:
                    throw new System.InvalidOperationException("设置标题类型异常:" + info.Type.ToString());
            }
        }

        /// <summary>
        /// Yields one tuple of text and language id per content info. Errors are deferred until
        /// enumeration, as above.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Tuple<string, int>>
            EnumerateLabelTexts(this object title, object context)
        {
            var info = (FenviDor.Hmi.Models.TitleSettingModel)title;
            var buildContext = (BuildContexts.BuildContext)context;

            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            switch (info.Type)
            {
                case FenviDor.Hmi.TitleSettingType.TextPlug:
                    // TryGetValue yields null for an unknown TextLibID, which is reported as an
                    // error instead of failing later.
                    var textLibItem = ((FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)buildContext.Services.GetTextLibService()).Items.TryGetValue(info.TextLibID);
                    if (textLibItem == null)
                    {
                        throw new System.InvalidOperationException("找不到编码为：" + info.TextLibID.ToString() + "的文本库条目。");
                    }

                    // Only the status 0 text is used, and SingleOrDefault throws if that status
                    // appears more than once.
                    var fyrStatusIdText = (from t in textLibItem.StatusTexts where t.StatusId == 0 select t).SingleOrDefault();
                    if (fyrStatusIdText == null)
                    {
                        throw new System.InvalidOperationException("文本库方式异常");
                    }

                    // TextPlug iterates the title's content infos rather than the configured
                    // languages, so the tuple count matches the content info count.
                    foreach (var item in info.TitleSettingContentInfos)
                    {
                        var langText = fyrStatusIdText.LanguageTexts.TryGetValue(item.LanguageSN);

                        System.Tuple<string, int> tup;
                        if (langText != null)
                        {
                            tup = new System.Tuple<string, int>(langText.Text, langText.LanguageId);
                        }
                        else
                        {
                            // A language with no translation still yields a tuple, with empty text
                            // and language id 0, which keeps the positions aligned.
                            tup = new System.Tuple<string, int>(string.Empty, 0);
                        }

                        yield return tup;
                    }

                    break;
                case FenviDor.Hmi.TitleSettingType.DirectText:
                    foreach (var item in info.TitleSettingContentInfos)
                    {
                        string labContent = item.LabelContent;
                        yield return new System.Tuple<string, int>(labContent, item.LanguageSN);
                    }

                    break;
                default:
                    throw new System.InvalidOperationException("设置标题类型异常:" + info.Type.ToString());
            }
        }

        /// <summary>
        /// 从文本库中获取条文文本
        /// </summary>
        /// <param name="title">TitleSettingModel</param>
        /// <param name="context">BuildContext</param>
        /// <returns></returns>
        public static FenviDor.Build.Common.Structs.TxtLibItm BuildTextLibraryItem(this object title, object context)
        {
            FenviDor.Hmi.Models.TitleSettingModel titleSettingModel = (FenviDor.Hmi.Models.TitleSettingModel)title;
            var buildContext = (BuildContexts.BuildContext)context;

            // 语言库
            var langSet = ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)buildContext.Services.GetLanguageServiceInstance()).Languages;
            // Maps each configured language to the first content info with a matching SN, or to
            // null. For example, with languages 1 and 2 and content only for 1, the result is
            // [info1, null]. FirstOrDefault tolerates duplicates, where SingleOrDefault in the
            // other methods throws.
            var Langs = langSet.Select(conf => titleSettingModel.TitleSettingContentInfos.FirstOrDefault(t =>
                t.LanguageSN == conf.Id));

            // The title type is not checked here; LabelContent is used even for TextPlug titles.
            TxtLibItm libItm = new TxtLibItm
            {
                _lang = new TLangStrOffsTab(),
            };
            foreach (var lang in Langs)
            {
                TLangStr langStr;
                // A missing language gets an empty string, so each string's index still matches
                // its language's index.
                if (lang == null)
                {
                    langStr = new TLangStr()
                    {
                        _str = string.Empty,
                    };
                }
                else
                {
                    // Converts the label through the translator from the context's text library
                    // data.
                    langStr = TextBuild.TextBuildHelper.ToLangString(lang.LabelContent,
                        (qTp8n6Nxc4LAdneXIfG.MirrorTextTranslator)buildContext.Services.GetTextLibraryData());
                }

                ((FenviDor.Build.Common.ReferenceList<TLangStr>)libItm._lang).References.Add(langStr);
            }

            return libItm;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="title">TitleSettingModel</param>
        /// <param name="context">BuildContext</param>
        /// <returns></returns>
        public static FenviDor.Build.Common.Structs.Text BuildTextEntry(this object title, object context)
        {
            // Adds one font and one default TxtPrm per configured language, in language order, so
            // Fonts and TxtPrms always have equal length.
            var c = new FenviDor.Build.Common.Structs.Text();

            // [语言1字体, 语言2字体, 语言3字体...] (字体项 存在集合中)
            foreach (var languageInfo in ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)((BuildContexts.BuildContext)context)
                                          .Services.GetLanguageServiceInstance()).Languages)
            {
                // As in the other lookups, a duplicate LanguageSN makes SingleOrDefault throw.
                var t = ((FenviDor.Hmi.Models.TitleSettingModel)title).TitleSettingContentInfos.SingleOrDefault(s =>
                    s.LanguageSN == languageInfo.Id);

                if (t == null)
                    c.Fonts.Add((TFont)FontRecords.ReadonlyFontMapper.ToBuildFont(languageInfo.Font, context));
                else
                    c.Fonts.Add((TFont)FontRecords.ReadonlyFontMapper.ToBuildFont(t.FontInfo, context));

                c.TxtPrms.Add(new TxtPrm());
            }

            // The string is resolved after the per-language lists, through ResolveTitleString.
            c._str = ResolveTitleString(title, context);
            return c;
        }

        public static FenviDor.Build.Common.Structs.TStr ResolveTitleString(this object title, object context)
        {
            var info = (FenviDor.Hmi.Models.TitleSettingModel)title;
            var buildContext = (BuildContexts.BuildContext)context;

            // DirectText and any other non-TextPlug type build a fresh library item from the
            // labels. TextPlug reuses the existing library entry by its id.
            if (info.Type != FenviDor.Hmi.TitleSettingType.TextPlug)
            {
                // use text_lib item
                return (TStr)((TextLibraries.TextLibrary2)buildContext.Services.GetTextLibService()).GetTStr(BuildTextLibraryItem(title, context));
            }
            else
            {
                // use sys_txt item
                return (TStr)((TextLibraries.TextLibrary2)buildContext.Services.GetTextLibService()).GetTStr(info.TextLibID);
            }
        }
    }
}
