/*
 * Gathers, for each visible item of an alarm and event control, the strings that item can display,
 * each paired with the font that will draw it, so the needed glyphs can be embedded. BuildGraphics
 * picks one of two paths: a language-independent control uses only the language with Id 1, and any
 * other control repeats the work for every configured language. Titles come from item labels or
 * from the text library. Column texts depend on the item type: group and content columns take the
 * texts of the configured alarm items in the group range, status columns take the trigger, resume
 * and confirm texts, and numeric or date columns take a fixed character set. The font is the
 * control's per-language title or list font and falls back to the language's own font, while
 * string table texts are kept in the static TextCache across calls.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BuildContexts;
using BuildServices;
using FontItems;
using GraphicExtensions;
using Torvoto;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.TextLibrary;
using AlarmItemModel = FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModel;

namespace ComponentRendering
{
    /// <summary>
    /// Collects the texts and fonts an alarm and event control shows, so the needed characters can be embedded.
    /// </summary>
    internal class AlertEventTextRenderer : GraphicBuildStrategy
    {
        /// <summary>
        /// Digits, hex letters, signs and separators that numeric, date, time and counter columns
        /// may show; their values are only known at run time, so the whole set is embedded.
        /// </summary>
        private const string NumericCharacters = "0123456789ABCDEFabcdef+.-:/*%";

        /// <summary>
        /// Key is the table name, "+", then the language number, for example "Alarms+2"; the value
        /// is every non-empty LanguageText of that table joined together, or null. It is static, so
        /// entries are shared by every call in the process, and this class only adds to it.
        /// </summary>
        public static Dictionary<string, string> TextCache = new Dictionary<string, string>();

        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphicModel, IBuildContext buildContext)
        {
            AlertAndEventModel model = GraphicModelExtensions.CastTo<AlertAndEventModel>(graphicModel);
            List<FontText> fontTexts = new List<FontText>();
            // Each visible item adds its own title and column texts; repeated strings across items
            // are not merged here.
            foreach (AlertAndEventItemModel item in model.NormalInfo.GetCurrentEventItems().Where(t => t.IsVisible))
            {
                if (model.NormalInfo.IsLanguageIndependent)
                {
                    fontTexts.AddRange(GetPrimaryTitleTexts(buildContext, model, item));
                    fontTexts.AddRange(GetPrimaryItemTexts(buildContext, item, model));
                }
                else
                {
                    fontTexts.AddRange(GetTitleTexts(buildContext, model, item));
                    fontTexts.AddRange(GetItemTexts(buildContext, item, model));
                }
            }
            return fontTexts;
        }

        /// <summary>
        /// Yields at most one title, in language 1, drawn with TitleFont[1] when present, otherwise
        /// with language 1's own font. First throws if no language has Id 1, and the iterator runs
        /// lazily, so this happens on enumeration.
        /// </summary>
        private static IEnumerable<FontText> GetPrimaryTitleTexts(IBuildContext buildContext, AlertAndEventModel info, AlertAndEventItemModel item)
        {
            if (!info.NormalInfo.ShowCurrentTitle())
                yield break;

            IReadonlyLanguageConfigItem language = buildContext.Services.LanguageService().Languages.First(t => t.Id == 1);
            if (info.NormalInfo.TitleFont.ContainsKey(1))
            {
                FontModel font = info.NormalInfo.TitleFont[1];
                string title = GetTitle(item, buildContext, 1);
                // A missing or empty title adds nothing for this item.
                if (title.IsNullOrEmpty())
                    yield break;
                yield return new FontText(font, title);
            }
            else
            {
                string title = GetTitle(item, buildContext, 1);
                if (title.IsNullOrEmpty())
                    yield break;
                yield return new FontText(language.Font, title);
            }
        }

        /// <summary>
        /// Language-1 counterpart of GetItemTexts: one pass of GetColumnTexts with the list or
        /// title font for Id 1, or language 1's own font.
        /// </summary>
        private static IEnumerable<FontText> GetPrimaryItemTexts(IBuildContext buildContext, AlertAndEventItemModel item, AlertAndEventModel info)
        {
            List<FontText> fontTexts = new List<FontText>();
            IDictionary<int, FontModel> fonts = GetListFonts(info);
            IReadonlyLanguageConfigItem language = buildContext.Services.LanguageService().Languages.First(t => t.Id == 1);
            fontTexts.AddRange(fonts.ContainsKey(1)
                ? GetColumnTexts(buildContext, item, info, fonts[1], 1)
                : GetColumnTexts(buildContext, item, info, language.Font, 1));
            return fontTexts;
        }

        /// <summary>
        /// Yields one title per configured language; a language whose title is null or empty is
        /// skipped with continue, so later languages are still collected.
        /// </summary>
        private static IEnumerable<FontText> GetTitleTexts(IBuildContext buildContext, AlertAndEventModel info, AlertAndEventItemModel item)
        {
            if (!info.NormalInfo.ShowCurrentTitle())
                yield break;

            foreach (IReadonlyLanguageConfigItem language in buildContext.Services.LanguageService().Languages)
            {
                if (info.NormalInfo.TitleFont.ContainsKey(language.Id))
                {
                    FontModel font = info.NormalInfo.TitleFont[language.Id];
                    string title = GetTitle(item, buildContext, language.Id);
                    if (title.IsNullOrEmpty())
                        continue;
                    yield return new FontText(font, title);
                }
                else
                {
                    string title = GetTitle(item, buildContext, language.Id);
                    if (title.IsNullOrEmpty())
                        continue;
                    yield return new FontText(language.Font, title);
                }
            }
        }

        private static IEnumerable<FontText> GetItemTexts(IBuildContext buildContext, AlertAndEventItemModel item, AlertAndEventModel info)
        {
            List<FontText> fontTexts = new List<FontText>();
            IDictionary<int, FontModel> fonts = GetListFonts(info);
            foreach (IReadonlyLanguageConfigItem language in buildContext.Services.LanguageService().Languages)
            {
                // A missing key or a null entry in the font dictionary both fall back to the
                // language's own font.
                FontModel font = fonts.ContainsKey(language.Id) ? fonts[language.Id] : null;
                fontTexts.AddRange(font != null
                    ? GetColumnTexts(buildContext, item, info, font, language.Id)
                    : GetColumnTexts(buildContext, item, info, language.Font, language.Id));
            }
            return fontTexts;
        }

        /// <summary>
        /// Chooses the texts by the column type; languageSn is passed on, but a
        /// language-independent control makes the callees use language 1 instead.
        /// </summary>
        private static IEnumerable<FontText> GetColumnTexts(IBuildContext buildContext, AlertAndEventItemModel item, AlertAndEventModel info, IReadonlyFont font, int languageSn)
        {
            int beginGroup = info.NormalInfo.DisplayGroupBegin;
            int endGroup = info.NormalInfo.DisplayGroupEnd;
            switch (item.AlertAndEventType)
            {
                case AlertAndEventTypes.EventGroup:
                case AlertAndEventTypes.EventContent:
                    // A group or content cell may show the text of any alarm item in the displayed
                    // group range, so all of them are collected.
                    return GetGroupFontTexts(buildContext, beginGroup, endGroup, font, languageSn, info.NormalInfo.IsLanguageIndependent);
                case AlertAndEventTypes.TriggerStatus:
                case AlertAndEventTypes.EventStatus:
                case AlertAndEventTypes.ConfirmStatus:
                    return GetStatusFontTexts(buildContext, info, font, languageSn, info.NormalInfo.IsLanguageIndependent);
                case AlertAndEventTypes.RowNo:
                case AlertAndEventTypes.EventIndex:
                case AlertAndEventTypes.EventOccurDate:
                case AlertAndEventTypes.EventOccurTime:
                case AlertAndEventTypes.RestoreDate:
                case AlertAndEventTypes.RestoreTime:
                case AlertAndEventTypes.ConfirmDate:
                case AlertAndEventTypes.ConfirmTime:
                case AlertAndEventTypes.EventOccurCount:
                case AlertAndEventTypes.EventLevel:
                case AlertAndEventTypes.ContinuedTime:
                case AlertAndEventTypes.EventNo:
                case AlertAndEventTypes.TriggerValue:
                case AlertAndEventTypes.ResumeValue:
                    return new FontText[] { new FontText(font, NumericCharacters) };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The list uses the title fonts only when the title is shown and IsListFontSameAsTitle is
        /// set; for example, a hidden title with the flag set still gives ListFont.
        /// </summary>
        private static IDictionary<int, FontModel> GetListFonts(AlertAndEventModel info)
        {
            if (!info.NormalInfo.ShowCurrentTitle() || !info.NormalInfo.IsListFontSameAsTitle)
                return info.NormalInfo.ListFont;
            return info.NormalInfo.TitleFont;
        }

        /// <summary>
        /// Null or empty status strings are dropped; the only difference between the branches is
        /// the language number, languageSn or 1.
        /// </summary>
        private static IEnumerable<FontText> GetStatusFontTexts(IBuildContext buildContext, AlertAndEventModel info, IReadonlyFont font, int languageSn, bool isLanguageIndependent)
        {
            if (!isLanguageIndependent)
            {
                return GetStatusTexts(info, buildContext, languageSn)
                    .Where(t => !string.IsNullOrEmpty(t))
                    .Select(status => new FontText(font, status));
            }
            return GetStatusTexts(info, buildContext, 1)
                .Where(t => !string.IsNullOrEmpty(t))
                .Select(status => new FontText(font, status));
        }

        /// <summary>
        /// The group range is inclusive: begin 2 and end 4 take groups 2, 3 and 4. Language 1 is
        /// used when either the alarm item or the control is language-independent, and each item's
        /// TextItemStatusID selects the library text state.
        /// </summary>
        private static IEnumerable<FontText> GetGroupFontTexts(IBuildContext buildContext, int beginGroup, int endGroup, IReadonlyFont font, int languageSn, bool isLanguageIndependent)
        {
            return buildContext.Services.ConfigurationStore().AlertAndEventConfig.AlertAndEventItems
                .Where(hmiItem => hmiItem.GroupSerialId >= beginGroup && hmiItem.GroupSerialId <= endGroup)
                .Select(hmiItem => hmiItem.IsLanguageIndependent || isLanguageIndependent
                    ? GetGroupItemText(hmiItem, buildContext, 1, hmiItem.TextItemStatusID)
                    : GetGroupItemText(hmiItem, buildContext, languageSn, hmiItem.TextItemStatusID))
                .Where(itemStrings => !string.IsNullOrEmpty(itemStrings))
                .Select(itemStrings => new FontText(font, itemStrings));
        }

        /// <summary>
        /// Without a label the title is looked up in the text library with status 0; with a label
        /// it comes from the item's per-language TitleDescription, giving null for a missing
        /// language.
        /// </summary>
        private static string GetTitle(AlertAndEventItemModel item, IBuildContext buildContext, int languageSn)
        {
            if (!item.UseLabel)
                return GetLibraryText(buildContext, languageSn, 0, item.TitleDescriptionId);
            return GetValueOrNull(item.TitleDescription, languageSn);
        }

        private static string GetValueOrNull(IDictionary<int, string> texts, int languageSn)
        {
            if (!texts.ContainsKey(languageSn))
                return null;
            return texts[languageSn];
        }

        /// <summary>
        /// Texts come from the text library, the item's labels or a string table; any other
        /// UsingType leaves text null, which the caller filters out.
        /// </summary>
        private static string GetGroupItemText(AlarmItemModel hmiItem, IBuildContext buildContext, int languageSn, int statusId)
        {
            string text = null;
            switch (hmiItem.UsingType)
            {
                case TextUsingType.TextLib:
                    text = GetLibraryText(buildContext, languageSn, statusId, hmiItem.TextItemID);
                    break;
                case TextUsingType.Tag:
                    text = FindLableText(hmiItem, languageSn);
                    break;
                case TextUsingType.StringTable:
                    // A constant string id needs just one entry; otherwise the id is chosen at run
                    // time, so every row of the table for this language is joined to cover any of
                    // them.
                    if (hmiItem.StringIdType == VariableType.Constant)
                    {
                        text = StringTableDAL.GetStringTableContentDetail(hmiItem.SelectedStringTableName, hmiItem.SelectedStringId, languageSn);
                        break;
                    }
                    string key = string.Concat(hmiItem.SelectedStringTableName, "+", languageSn.ToString());
                    // A key already present means that table's characters for this language were
                    // collected earlier. This call then returns the cached text.
                    if (TextCache.TryGetValue(key, out text))
                        break;
                    // A null table leaves text null, and that null is still cached, so the same
                    // table and language are not queried again.
                    DataTable table = StringTableDAL.GetStringTableContentByTableNameAndLanguageSN(hmiItem.SelectedStringTableName, languageSn);
                    if (table != null)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            object value = row["LanguageText"];
                            // A DBNull cell turns into an empty string here and is skipped by the
                            // next check.
                            string languageText = value != null ? value.ToString() : null;
                            if (string.IsNullOrEmpty(languageText))
                                continue;
                            // string.Concat treats the initial null as empty, so the first row
                            // starts the text.
                            text = string.Concat(text, languageText);
                        }
                    }
                    // The TryGetValue check above keeps Add from throwing on a duplicate key.
                    TextCache.Add(key, text);
                    break;
            }
            return text;
        }

        /// <summary>
        /// Takes the first label whose Key equals the language number, or null when none matches.
        /// </summary>
        private static string FindLableText(AlarmItemModel hmiItem, int languageSn)
        {
            LableTextModel lableText = hmiItem.LableTextCollection.FirstOrDefault(t => t.Key == languageSn);
            if (lableText == null)
                return null;
            return lableText.Value;
        }

        /// <summary>
        /// Titles and status texts pass status 0; group items pass their own status id.
        /// </summary>
        private static string GetLibraryText(IBuildContext buildContext, int languageSn, int statusId, System.Guid textItemId)
        {
            return buildContext.Services.TextLibraryService().TryGetText(textItemId, statusId, languageSn);
        }

        /// <summary>
        /// Yields up to four strings, trigger and resume when trigger status is enabled, then
        /// confirm and to-confirm when confirm status is enabled. They come from the control's
        /// label dictionaries when UseLabel is set and from the text library otherwise, and any of
        /// them may be null.
        /// </summary>
        private static IEnumerable<string> GetStatusTexts(AlertAndEventModel info, IBuildContext context, int languageSn)
        {
            AlertAndEventNormalModel normalInfo = info.NormalInfo;
            if (normalInfo.UseLabel)
            {
                if (normalInfo.IsTriggertatusEnabled())
                {
                    yield return GetValueOrNull(normalInfo.AlarmStateTriggerText, languageSn);
                    yield return GetValueOrNull(normalInfo.AlarmStateResumeText, languageSn);
                }
                if (!normalInfo.IsConfirmStatusEnabled())
                    yield break;
                yield return GetValueOrNull(normalInfo.AlarmStateConfirmText, languageSn);
                yield return GetValueOrNull(normalInfo.AlarmToConfirmText, languageSn);
                // Ends the label path so the text library lookups below run only when UseLabel is
                // off.
                yield break;
            }

            if (normalInfo.IsTriggertatusEnabled())
            {
                yield return GetLibraryText(context, languageSn, 0, normalInfo.AlarmStateTriggerTextId);
                yield return GetLibraryText(context, languageSn, 0, normalInfo.AlarmStateResumeTextId);
            }
            if (!normalInfo.IsConfirmStatusEnabled())
                yield break;
            yield return GetLibraryText(context, languageSn, 0, normalInfo.AlarmStateConfirmTextId);
            yield return GetLibraryText(context, languageSn, 0, normalInfo.AlarmToConfirmTextId);
        }
    }
}
