/*
 * Extension methods turn a title setting into build data: font/text pairs, a per-language Text
 * with fonts and a string reference, a text-library item built from labels, and (text, language
 * id) pairs. Each method branches on whether the title reads an existing text-library entry
 * (TextLib) or carries its own per-language labels (Label). Language order comes from the language
 * service, and the methods that walk it produce one entry per configured language in that order.
 * The two enumerating methods throw for any other title type.
 */
using BuildContexts;
using FontItems;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.TextLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using TextBuilding;

namespace TitleTextBuilding
{
    static class TitleTextBuilder
    {
        /// <summary>
        /// 标题字体构建
        /// </summary>
        /// <param name="info"></param>
        /// <param name="buildContext"></param>
        public static IEnumerable<FontText> EnumerateTitleFonts(this TitleSettingModel info, IBuildContext buildContext)
        {
            // This is an iterator, so the null check and the type check only run when enumeration
            // starts, not when the method is called.
            if (info == null) throw new ArgumentNullException("info");
            var titleType = info.Type;
            if (titleType == TitleSettingType.TextLib)
            {
                var languageRecord = buildContext.Services.LanguageService().Languages;
                foreach (var languageInfo in languageRecord)
                {
                    // SingleOrDefault throws if two content entries share a language. A matching
                    // entry overrides the language's default font.
                    var content = info.TitleSettingContentInfos.SingleOrDefault(t => t.LanguageSN == languageInfo.Id);
                    // Status 0 of the library entry is read for each language. Languages whose
                    // text is null or empty are skipped, so fewer pairs than languages can come
                    // back.
                    var labelImage = (string)buildContext.Services.TextLibraryService().TryGetText(info.TextLibID, 0, languageInfo.Id);
                    if (!string.IsNullOrEmpty(labelImage))
                    {
                        if (content == null)
                            yield return new FontText(languageInfo.Font, labelImage);
                        else
                            yield return new FontText(content.FontInfo, labelImage);
                    }
                }
            }
            else if (titleType == TitleSettingType.Label)
            {
                // Label titles yield every content entry as stored, including empty labels and
                // entries for languages that are not configured.
                foreach (var titleSettingContentInfo in info.TitleSettingContentInfos)
                {
                    yield return new FontText(titleSettingContentInfo.FontInfo, titleSettingContentInfo.LabelContent);
                }
            }
            else
            {
                throw new InvalidOperationException("设置标题类型异常:" + info.Type.ToString());
            }
        }

        public static Text GetText(this TitleSettingModel title, IBuildContext buildContext)
        {
            var text = new Text();
            foreach (var languageInfo in buildContext.Services.LanguageService().Languages)
            {
                // One TxtPrm and one font are added per configured language, so both lists match
                // the language list by index.
                text.TxtPrms.Add(new TxtPrm());
                var settingTitleContentModel = title.TitleSettingContentInfos.SingleOrDefault(t => t.LanguageSN == languageInfo.Id);
                if (settingTitleContentModel == null)
                {
                    text.Fonts.Add(FontRecords.FontMapper.BuildTFont(languageInfo.Font, buildContext));
                }
                else
                {
                    text.Fonts.Add(FontRecords.FontMapper.BuildTFont(settingTitleContentModel.FontInfo, buildContext));
                }

            }
            // The string reference is resolved separately from the fonts, using the same
            // TextLib/Label branch.
            text._str = ResolveTitleText(title, buildContext);

            return text;
        }

        public static TStr ResolveTitleText(this TitleSettingModel title, IBuildContext buildContext)
        {
            // Any type other than TextLib, including ones the enumerators reject, is treated as a
            // label title and gets a new library item built from its labels.
            if (title.Type != TitleSettingType.TextLib)
                return buildContext.Services.TextLibraryService().GetTStr(title.BuildTextLibItem(buildContext));

            return (TStr)buildContext.Services.TextLibraryService().GetTStr(title.TextLibID);
        }


        /// <summary>
        /// 获取文本库
        /// </summary>
        /// <param name="info"></param>
        /// <param name="buildContext"></param>
        public static TxtLibItm BuildTextLibItem(this TitleSettingModel info, IBuildContext buildContext)
        {
            var txtLibItm = new TxtLibItm() { _lang = new TLangStrOffsTab() };
            var languageRecord = buildContext.Services.LanguageService().Languages;

            // Unlike the other lookups, FirstOrDefault takes the first entry on duplicate
            // languages instead of throwing.
            foreach (var titleSettingContentModel in languageRecord.Select(conf => info.TitleSettingContentInfos.FirstOrDefault(t => t.LanguageSN == conf.Id)))
            {
                // A language with no content gets an empty string, so References keeps one slot
                // per language. Example: languages [A, B] with content only for B give [empty, B's
                // label].
                txtLibItm._lang.References.Add(titleSettingContentModel == null ? new TLangStr() { _str = string.Empty } : TextStructBuilder.ToLangStr(titleSettingContentModel.LabelContent, buildContext.Services.TextLibraryContext()));
            }
            return txtLibItm;
        }

        public static IEnumerable<Tuple<string, int>> EnumerateLanguageTexts(this TitleSettingModel info, IBuildContext buildContext)
        {
            if (info == null) throw new ArgumentNullException("info");
            var titleType = info.Type;
            if (titleType == TitleSettingType.TextLib)
            {
                // A TextLib title must point at an existing entry that has a status 0 text,
                // otherwise enumeration fails.
                var textLibraryStatusInfo = buildContext.Services.TextLibraryService().Items.TryGetValue(info.TextLibID);
                if (textLibraryStatusInfo == null)
                {
                    throw new InvalidOperationException("找不到编码为：" + info.TextLibID.ToString() + "的文本库条目。");
                }
                var textLibraryStatusItem = textLibraryStatusInfo.StatusTexts.SingleOrDefault(t => t.StatusId == 0);
                if (textLibraryStatusItem == null)
                {
                    throw new InvalidOperationException("文本库方式异常");
                }
                // The loop walks the title's content entries, not the configured languages. A
                // language without library text yields ("", 0), so the output count still equals
                // the content count.
                foreach (var titleSettingContentModel in info.TitleSettingContentInfos)
                {

                    var textLibraryLanguageTextItem = textLibraryStatusItem.LanguageTexts.TryGetValue(titleSettingContentModel.LanguageSN);
                    if (textLibraryLanguageTextItem != null)
                    {
                        yield return new Tuple<string, int>(textLibraryLanguageTextItem.Text, textLibraryLanguageTextItem.LanguageId);
                    }
                    else
                    {
                        yield return new Tuple<string, int>(string.Empty, 0);
                    }
                }
            }
            else if (titleType == TitleSettingType.Label)
            {
                foreach (var titleSettingContentInfo in info.TitleSettingContentInfos)
                {
                    // Each label is paired with the language number stored on its own entry.
                    yield return new Tuple<string, int>(titleSettingContentInfo.LabelContent, titleSettingContentInfo.LanguageSN);
                }
            }
            else
            {
                throw new InvalidOperationException("设置标题类型异常:" + info.Type.ToString());
            }

        }
    }
}
