/*
 * Turns a title setting into build outputs: font entries for glyph generation, text-library
 * bindings, per-language text contents and a finished Text object with fonts and resolved text.
 * Each method casts its object arguments to TitleSettingModel and BuildContext and branches on the
 * title type, either reading the text library by TextLibID with status 0 or reading each content
 * info's own label. BuildTitleText calls GetTitleText, which in turn calls BuildTitleContents for
 * non-library titles. Per-language fonts fall back to the configured language's default font when
 * a title has no content info for that language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Collection;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.TextLibrary;
using BMy5r55j77mx0ld0Wts;
using FmtxTy5O7Eo7T78lq8e;
using FontConversion;
using Glyphs;
using iXQZo2rw1tmHisDKvS5;
using kDyJQt52kGXByntcbrQ;
using niHxTE5ZSMLdnnGyAOJ;
using Options;
using PMu6Km72isGfNsq0sts;
using USR7rB5TI9Fe8dBt34W;
using X5yE4mTECEFmVPHKwRN;
using X9O8SX5nWT67blQKH9s;

namespace TitleTextBuilding
{
    /// <summary>
    /// 工程建立上下文对象移动的扩展
    /// </summary>
    internal static class TitleSettingBuildExtensions
    {
        /// <summary>
        /// 生成标题设置的图库
        /// </summary>
        /// <param name="info">工程信息</param>
        /// <param name="buildContext">建立上下文</param>
        /// <returns></returns>
        public static IEnumerable<FontEntry> BuildFontEntries(this object info, object buildContext)
        {
            var titleSetting = (TitleSettingModel)info;
            var context = (BuildContext)buildContext;
            // The null check runs after the cast, because casting null succeeds; as this is an
            // iterator, the exception only surfaces when enumeration starts.
            if (titleSetting == null) throw new ArgumentNullException("info");
            var type = titleSetting.Type;
            if (type == TitleSettingType.TextLibrary)
            {
                // Walks every configured language, not the title's content infos, so languages
                // without a content info can still yield an entry from the library.
                foreach (var languageInfo in context.Services.VdY2aowsHm.Languages)
                {
                    // SingleOrDefault throws if two content infos share a LanguageSN, so duplicate
                    // language entries fail here.
                    var item = titleSetting.TitleSettingContentInfos.SingleOrDefault((t) => t.LanguageSN == languageInfo.Id);
                    IReadonlyTextLibraryService textLibrary = context.Services.Wwj2DKvpVE;
                    string s = (string)textLibrary.TryGetText(titleSetting.TextLibID, 0, languageInfo.Id);
                    // Languages with no library text for status 0 produce no font entry at all.
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }
                    // For example, with languages 1, 2 and 3 and content infos only for 1 and 3,
                    // language 2 uses its configured default font.
                    if (item == null)
                    {
                        yield return new FontEntry(languageInfo.Font, s);
                    }
                    else
                    {
                        yield return new FontEntry(item.FontInfo, s);
                    }
                }
            }
            else if (type == TitleSettingType.Text)
            {
                // Text titles yield one entry per content info, in the order of that collection,
                // each with its own font.
                foreach (var item in titleSetting.TitleSettingContentInfos)
                {
                    yield return new FontEntry(item.FontInfo, (string)item.LabelContent);
                }
            }
            else
            {
                throw new InvalidOperationException("设置标题类型异常:" + titleSetting.Type.ToString());
            }
        }

        /// <summary>
        /// 生成文本库的绑定
        /// </summary>
        /// <param name="info">文本控件页面数据</param>
        /// <param name="buildContext">工程建立上下文</param>
        /// <returns></returns>
        public static IEnumerable<Tuple<string, int>> BuildTextLibraryEntries(this object info, object buildContext)
        {
            var titleSetting = (TitleSettingModel)info;
            var context = (BuildContext)buildContext;
            if (titleSetting == null) throw new ArgumentNullException("info");
            var type = titleSetting.Type;
            if (type == TitleSettingType.TextLibrary)
            {
                IReadonlyTextLibraryService textLibrary = context.Services.Wwj2DKvpVE;
                var res = textLibrary.Items.TryGetValue(titleSetting.TextLibID);
                // A missing library entry is an error here, whereas BuildFontEntries just skips
                // empty texts.
                if (res == null)
                {
                    throw new InvalidOperationException("找不到编码为：" + titleSetting.TextLibID.ToString() + "的文本库条目。");
                }
                // Only status 0 is bound; an entry without it is rejected.
                var textStatus = res.StatusTexts.SingleOrDefault((t) => t.StatusId == 0);
                if (textStatus == null)
                {
                    throw new InvalidOperationException("文本库方式异常");
                }
                // Iterates the title's content infos, so the output has one tuple per content
                // info, whatever the configured language list holds.
                foreach (var languageInfo in titleSetting.TitleSettingContentInfos)
                {
                    ITextLibraryLanguageTextItem item = textStatus.LanguageTexts.TryGetValue(languageInfo.LanguageSN);
                    if (item != null)
                    {
                        yield return new Tuple<string, int>((string)item.Text, item.LanguageId);
                    }
                    else
                    {
                        // A language missing from the library entry still yields a placeholder
                        // tuple, so positions stay aligned with the content infos.
                        yield return new Tuple<string, int>(string.Empty, 0);
                    }
                }
            }
            else if (type == TitleSettingType.Text)
            {
                foreach (var item in titleSetting.TitleSettingContentInfos)
                {
                    yield return new Tuple<string, int>((string)item.LabelContent, item.LanguageSN);
                }
            }
            else
            {
                throw new InvalidOperationException("设置标题类型异常:" + titleSetting.Type.ToString());
            }
        }

        /// <summary>
        /// 生成标题设置的多语言文本
        /// </summary>
        /// <param name="info">页面数据</param>
        /// <param name="buildContext">建立上下文</param>
        /// <returns></returns>
        public static TextLibItem BuildTitleContents(this object info, object buildContext)
        {
            var titleSetting = (TitleSettingModel)info;
            var context = (BuildContext)buildContext;
            var result = new TextLibItem() { cZ4aeMj8C0 = new ContentCollection() };
            // Produces one slot per configured language in configuration order; FirstOrDefault
            // takes the first match, so duplicate content infos do not throw here, unlike
            // BuildFontEntries and BuildTitleText.
            var contents = context.Services.VdY2aowsHm.Languages
                .Select((conf) => titleSetting.TitleSettingContentInfos.FirstOrDefault((t) => t.LanguageSN == conf.Id));
            foreach (var content in contents)
            {
                var texts = ((IStateList<CHeiDC5gOUlkyU8cIui>)result.cZ4aeMj8C0).F8LrsreYMO();
                CHeiDC5gOUlkyU8cIui text;
                // A language without a content info gets an empty-source text so the result keeps
                // one entry per configured language.
                if (content == null)
                {
                    text = new CHeiDC5gOUlkyU8cIui();
                    text.Source = string.Empty;
                }
                else
                {
                    text = LanguageTextFactory.L6Zb7cXEXA((string)content.LabelContent, context.Services.ov12lXChtu);
                }
                texts.Add(text);
            }
            return result;
        }

        /// <summary>
        /// 生成标题设置的图库
        /// </summary>
        /// <param name="info">工程信息</param>
        /// <param name="buildContext">建立上下文</param>
        /// <returns></returns>
        public static Text BuildTitleText(this object info, object buildContext)
        {
            var titleSetting = (TitleSettingModel)info;
            var context = (BuildContext)buildContext;
            var text = new Text();
            // Fonts and language font items are added in pairs, one per configured language, so
            // both lists keep the same count and order as the language configuration.
            foreach (var languageInfo in context.Services.VdY2aowsHm.Languages)
            {
                // Picks the title's own font for the language when present, otherwise the
                // language's default; duplicate LanguageSN values throw.
                var item = titleSetting.TitleSettingContentInfos.SingleOrDefault((t) => t.LanguageSN == languageInfo.Id);
                if (item != null)
                {
                    text.Fonts.Add((FontItem)FontModelConverter.ToFontModel(item.FontInfo, buildContext));
                }
                else
                {
                    text.Fonts.Add((FontItem)FontModelConverter.ToFontModel(languageInfo.Font, buildContext));
                }
                text.iXYgZ63ZmJ().Add(new LanguageFontItem());
            }
            // The text is resolved after the fonts are built, through GetTitleText.
            text.NOBgpcwEup = info.GetTitleText(buildContext);
            return text;
        }

        /// <summary>
        /// 获取标题文本
        /// </summary>
        /// <param name="info">页面数据</param>
        /// <param name="buildContext">建立上下文</param>
        /// <returns></returns>
        public static TextResult GetTitleText(this object info, object buildContext)
        {
            var titleSetting = (TitleSettingModel)info;
            var context = (BuildContext)buildContext;
            // Any type other than TextLibrary, including ones the other methods reject, is
            // resolved from the literal per-language contents instead of throwing.
            if (titleSetting.Type != TitleSettingType.TextLibrary)
            {
                return ((ITextLibraryHost)context.Services.Wwj2DKvpVE).GetTStr(info.BuildTitleContents(buildContext));
            }
            // Library titles resolve directly from the entry ID, without building contents.
            return ((ITextLibraryHost)context.Services.Wwj2DKvpVE).GetTStr(titleSetting.TextLibID);
        }
    }
}
