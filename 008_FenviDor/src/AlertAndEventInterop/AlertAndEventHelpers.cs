/*
 * Turns an alert-and-event component model into the structures a data package stores for it: a
 * highlight pen, scroll settings, a date and time format, a table of list items, one status block
 * per alarm state and per-language font lists. Every method takes the model, build context and
 * table as object and casts them on use, so a wrong type throws InvalidCastException. Colors go
 * through ColorHelper with the local device's color depth and the current model's BGR setting. The
 * methods keep no shared state and need no call order. The four state builders all delegate to
 * GenerateEvtStatus, and FillFontLists delegates to AddFont.
 */
using AlertEvents.Display;
using BuildContexts;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using LocalizationTables;
using System;
using System.Collections.Generic;
using System.Linq;
using ContentOverflowActions = FenviDor.Components.Parts.AlertAndEventPart.ContentOverflowActions;
using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;

namespace AlertAndEventInterop
{
    /// <summary>
    /// 构造服务类
    /// </summary>
    internal static class AlertAndEventHelpers
    {


        /// <summary>
        /// 生成数据包时为报警事件状态组件添加用于指示报警确认状态颜色
        /// </summary>
        /// <param name="normalModel"></param>
        /// <param name="buildcontext"></param>
        /// <returns></returns>
        public static TPen BuildHighlightPen(this object normalModel, object buildcontext)
        {
            // The category alone decides whether a highlight pen is produced, so the highlight
            // color string is never read for None.
            AlarmCategory category = ((AlertAndEventNormalModel)normalModel).AlarmCategory;
            // None yields a default pen, so no highlight color is emitted. Only alarm
            // categories get the 0x01 flag and the converted highlight color.
            if (category == AlarmCategory.None)
            {
                return new TPen();
            }
            else
            {
                // The local device's color depth and the current model's BGR setting decide how
                // the highlight color string is packed, the same conversion GenerateEvtStatus
                // applies to state colors.
                var localdevice = ((IBuildContext)buildcontext).Services.HmiProjectService().GetLocalDevice();
                return new TPen()
                {
                    // 使用高亮的颜色来指示 
                    _flag = 0x01,
                    _width = 1,
                    _c = ColorHelper.ToColor(((AlertAndEventNormalModel)normalModel).HighlightColor, localdevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
            }
        }
        /// <summary>
        /// 生成数据包文字滚动信息
        /// </summary>
        /// <param name="normalModel"></param>
        /// <returns></returns>
        public static ScrollInf BuildScrollInfo(this object normalModel)
        {
            // A null result means no scroll block at all, because an alarm-category component set
            // to cut off overflowing content has nothing to scroll. With category None this check
            // never returns early, whatever the overflow action.
            if (((AlertAndEventNormalModel)normalModel).AlarmCategory != AlarmCategory.None
                && ((AlertAndEventNormalModel)normalModel).ContentOverflowAction == ContentOverflowActions.Cutoff)
            {
                return null;
            }
            ScrollInf scrollinf = new ScrollInf();
            // With an alarm category, only the overflow step and speed are used and the flag stays
            // at its default. The marquee settings apply only to None.
            if (((AlertAndEventNormalModel)normalModel).AlarmCategory != AlarmCategory.None)
            {
                // Convert.ToUInt32 throws OverflowException for a negative step or speed, so these
                // settings must be zero or more.
                scrollinf._step = Convert.ToUInt32(((AlertAndEventNormalModel)normalModel).ContentOverflowScrollStep);
                scrollinf._speed = Convert.ToUInt32(((AlertAndEventNormalModel)normalModel).ContentOverflowScrollSpeed);
                return scrollinf;
            }
            // Direction codes as AnimationInfoConverter writes them: LeftToRight is 0, RightToLeft
            // sets 0x01, Downward sets 0x02, and Upward sets both, giving 0x03.
            switch (((AlertAndEventNormalModel)normalModel).MarqueeMode)
            {
                // Any MarqueeMode outside these four reaches the default branch and aborts the
                // build with InvalidOperationException.
                case MarqueeMode.LeftToRight:
                    scrollinf._flag = 0; break;
                case MarqueeMode.Downward:
                    scrollinf._flag |= 0x02; break;
                case MarqueeMode.RightToLeft:
                    scrollinf._flag |= 0x01; break;
                case MarqueeMode.Upward:
                    scrollinf._flag |= (0x01 | 0x2); break;
                default:
                    throw new InvalidOperationException("移动方式异常:" + ((AlertAndEventNormalModel)normalModel).MarqueeMode.ToString());
            }
            // In marquee mode the step and speed come from the marquee settings, not from the
            // overflow settings used for alarm categories.
            scrollinf._step = Convert.ToUInt32(((AlertAndEventNormalModel)normalModel).MarqueeMoveStep);
            scrollinf._speed = Convert.ToUInt32(((AlertAndEventNormalModel)normalModel).MarqueeMoveSpeed);
            return scrollinf;
        }
        /// <summary>
        /// 生成时间信息
        /// </summary>
        /// <param name="normalmodel"></param>
        /// <returns></returns>
        public static TimeFmt BuildTimeFormat(this object normalmodel)
        {
            // Any enum value not handled in the three switches below throws, so a model with an
            // unknown date, time or separator setting yields no TimeFmt.
            TimeFmt timefmt = new TimeFmt();
            // Date order uses the low bits: YYMMDD is 0x01, MMDDYY is 0x02 and
            // DDMMYY is 0x03. Clock mode uses 0x10 and 0x20, and the four-digit year uses
            // 0x100. For example, DDMMYY with HHMM and a four-digit year gives 0x123.
            switch (((AlertAndEventNormalModel)normalmodel).DateFormat)
            {
                case DateFormat.YYMMDD:
                    timefmt._flag |= 0x01; break;
                case DateFormat.MMDDYY:
                    timefmt._flag |= 0x02; break;
                case DateFormat.DDMMYY:
                    timefmt._flag |= (0x01 | 0x02); break;
                default:
                    throw new InvalidOperationException("日期格式类型异常:" + ((AlertAndEventNormalModel)normalmodel).DateFormat.ToString());
            }
            switch (((AlertAndEventNormalModel)normalmodel).TimeFormat)
            {
                case TimeFormat.HHMMSS:
                    timefmt._flag |= 0x10; break;
                case TimeFormat.HHMM:
                    timefmt._flag |= 0x20; break;
                case TimeFormat.HHMMSSMS:
                    // Both clock bits together mark the millisecond format. YYMMDD with HHMMSSMS
                    // and a two-digit year gives 0x01 | 0x30 = 0x31.
                    timefmt._flag |= 0x10 | 0x20; break;
                default:
                    throw new InvalidOperationException("时间格式类型异常:" + ((AlertAndEventNormalModel)normalmodel).TimeFormat.ToString());
            }
            if (((AlertAndEventNormalModel)normalmodel).DisplayFourDigitYear)
            {
                timefmt._flag |= 0x100;
            }
            switch (((AlertAndEventNormalModel)normalmodel).DateSeparator)
            {
                case DateSeparator.Slash:
                    // Separator values are the ASCII codes of the characters: 47 is '/', 45 is '-'
                    // and 46 is '.'.
                    timefmt._sepChar = 47;
                    break;
                case DateSeparator.Line:
                    timefmt._sepChar = 45;
                    break;
                case DateSeparator.Dot:
                    timefmt._sepChar = 46;
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + ((AlertAndEventNormalModel)normalmodel).DateSeparator.ToString());
            }
            // The reserved field is set to zero whatever the model's settings are.
            timefmt._res = 0;
            return timefmt;
        }
        /// <summary>
        /// 生成数据包事件列表信息(用于历史记录和实时记录)
        /// </summary>
        /// <param name="normalModel"></param>
        /// <param name="buildcontext"></param>
        /// <returns></returns>
        public static ListItmInfOffsTab BuildListItemInfos(this object normalModel, object buildcontext)
        {
            ListItmInfOffsTab result = new ListItmInfOffsTab();
            // Hidden items are skipped, so the table holds only visible ones, in the order
            // GetCurrentEventItems returns them. An empty or all-hidden set gives an empty table.
            foreach (var item in ((AlertAndEventNormalModel)normalModel).GetCurrentEventItems().Where(p => p.IsVisible))
            {
                // If the factory throws for an item, the catch drops that item and the loop goes
                // on, so the table can end up shorter than the number of visible items.
                try
                {
                    // Every row gets the same build context, the fixed true argument, and the
                    // model's UseLabel and IsLanguageIndependent settings, so all rows share one
                    // text mode.
                    result.References.Add(
                        AlertEventItemFactory.BuildListItem(item, buildcontext, true,
                        ((AlertAndEventNormalModel)normalModel).UseLabel,
                        ((AlertAndEventNormalModel)normalModel).IsLanguageIndependent));
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        #region DataPackage2_1

        /// <summary>
        /// 生成报警未触发时状态
        /// </summary>
        /// <param name="normalModel"></param>
        /// <param name="buildcontext"></param>
        /// <returns></returns>
        public static EvtStatusInf BuildAlarmStateTriggerStatus(this object normalModel, object buildcontext)
        {
            // Each state builder reads the same four inputs for its own state: the UseLabel
            // setting, the per-language text map, the text-library ID and the background color
            // string.
            bool bConst_ResetActivationTextUseLanguageId =
                ((AlertAndEventNormalModel)normalModel).UseLabel;
            System.Collections.Generic.IDictionary<int, string> bConst_ResetActivationTextText = ((AlertAndEventNormalModel)normalModel).AlarmStateTriggerText;
            System.Guid bConst_ResetActivationTextTextId =
                ((AlertAndEventNormalModel)normalModel).AlarmStateTriggerTextId;
            string str_ResetActivationTextBkColor = ((AlertAndEventNormalModel)normalModel).AlarmStateTriggerColor;

            // The text shows only if a TriggerStatus item exists and is visible. The color is
            // always emitted.
            return GenerateEvtStatus(
                ((AlertAndEventNormalModel)normalModel).GetCurrentEventItems().FirstOrDefault(p => p.AlertAndEventType == AlertAndEventTypes.TriggerStatus),
                bConst_ResetActivationTextUseLanguageId, 
                str_ResetActivationTextBkColor, 
                bConst_ResetActivationTextText, 
                bConst_ResetActivationTextTextId, 
                buildcontext);
        }

        /// <summary>
        /// 生成报警未确认触发状态
        /// </summary>
        /// <param name="normalModel"></param>
        /// <param name="buildcontext"></param>
        /// <returns></returns>
        public static EvtStatusInf BuildAlarmStateConfirmStatus(this object normalModel, object buildcontext)
        {
            // Same inputs as the trigger builder, taken from the AlarmStateConfirm properties.
            bool bConst_ResetActivationTextUseLanguageId =
                ((AlertAndEventNormalModel)normalModel).UseLabel;
            System.Collections.Generic.IDictionary<int, string> bConst_ResetActivationTextText = ((AlertAndEventNormalModel)normalModel).AlarmStateConfirmText;
            System.Guid bConst_ResetActivationTextTextId =
                ((AlertAndEventNormalModel)normalModel).AlarmStateConfirmTextId;
            string str_ResetActivationTextBkColor = ((AlertAndEventNormalModel)normalModel).AlarmStateConfirmColor;


            // This text depends on the ConfirmStatus item being present and visible.
            return GenerateEvtStatus(
                ((AlertAndEventNormalModel)normalModel).GetCurrentEventItems().FirstOrDefault(p => p.AlertAndEventType == AlertAndEventTypes.ConfirmStatus),
                bConst_ResetActivationTextUseLanguageId,
                str_ResetActivationTextBkColor,
                bConst_ResetActivationTextText,
                bConst_ResetActivationTextTextId,
            buildcontext);
        }

        /// <summary>
        /// 生成报警待确认触发状态
        /// </summary>
        /// <param name="normalModel"></param>
        /// <param name="buildcontext"></param>
        /// <returns></returns>
        public static EvtStatusInf BuildAlarmToConfirmStatus(this object normalModel, object buildcontext)
        {
            // The to-confirm state reads its own AlarmToConfirm properties. Only its item lookup
            // is shared with the confirm state.
            bool bConst_ResetActivationTextUseLanguageId =
                ((AlertAndEventNormalModel)normalModel).UseLabel;
            System.Collections.Generic.IDictionary<int, string> bConst_ResetActivationTextText = ((AlertAndEventNormalModel)normalModel).AlarmToConfirmText;
            System.Guid bConst_ResetActivationTextTextId =
                ((AlertAndEventNormalModel)normalModel).AlarmToConfirmTextId;
            string str_ResetActivationTextBkColor = ((AlertAndEventNormalModel)normalModel).AlarmToConfirmColor;

            // This state also depends on the ConfirmStatus item, the same one used for the
            // confirm state.
            return GenerateEvtStatus(
                ((AlertAndEventNormalModel)normalModel).GetCurrentEventItems().FirstOrDefault(p => p.AlertAndEventType == AlertAndEventTypes.ConfirmStatus),
                bConst_ResetActivationTextUseLanguageId,
                str_ResetActivationTextBkColor,
                bConst_ResetActivationTextText,
                bConst_ResetActivationTextTextId,
                buildcontext);
        }

        /// <summary>
        /// 生成报警复位触发状态
        /// </summary>
        /// <param name="normalModel"></param>
        /// <param name="buildcontext"></param>
        /// <returns></returns>
        public static EvtStatusInf BuildAlarmStateResumeStatus(this object normalModel, object buildcontext)
        {
            // Same inputs again, taken from the AlarmStateResume properties.
            bool bConst_ResetActivationTextUseLanguageId =
                ((AlertAndEventNormalModel)normalModel).UseLabel;
            System.Collections.Generic.IDictionary<int, string> bConst_ResetActivationTextText = ((AlertAndEventNormalModel)normalModel).AlarmStateResumeText;
            System.Guid bConst_ResetActivationTextTextId =
                ((AlertAndEventNormalModel)normalModel).AlarmStateResumeTextId;
            string str_ResetActivationTextBkColor = ((AlertAndEventNormalModel)normalModel).AlarmStateResumeColor;

            // The resume text depends on the TriggerStatus item, the same one used for the trigger
            // state.
            return GenerateEvtStatus(
                ((AlertAndEventNormalModel)normalModel).GetCurrentEventItems().FirstOrDefault(p => p.AlertAndEventType == AlertAndEventTypes.TriggerStatus),
                bConst_ResetActivationTextUseLanguageId,
                str_ResetActivationTextBkColor,
                bConst_ResetActivationTextText,
                bConst_ResetActivationTextTextId,
                buildcontext);
        }

        /// <summary>
        /// Builds one state block. The brush always carries the state color, while the text is
        /// added only for a present, visible item. The parameter s is the first event item of the
        /// matching type, or null when the model has none.
        /// </summary>
        private static EvtStatusInf GenerateEvtStatus(object s,
            bool bConst_ResetActivationTextUseLanguageId,
            string str_ResetActivationTextBkColor,
            IDictionary<int, string> bConst_ResetActivationTextText,
            Guid bConst_ResetActivationTextTextId,
            object buildcontext)
        {
            ILocalDevice localdevice = ((IBuildContext)buildcontext).Services.HmiProjectService().GetLocalDevice();
            // Background and pattern both get the same converted color, and the brush flag is
            // fixed at 0x01 whatever the item is.
            EvtStatusInf result = new EvtStatusInf()
            {   
                _brh = new TBrush()
                {
                    _flag = 0x01,
                    _bk = ColorHelper.ToColor(str_ResetActivationTextBkColor, localdevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(str_ResetActivationTextBkColor, localdevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                }
            };

            // When the item is missing or hidden, _str is not assigned here.
            if (s != null && ((AlertAndEventItemModel)s).IsVisible)
            {
                // With UseLabel set, the per-language text map is turned into a text-library item
                // using the library context and language service, then resolved. Otherwise the
                // stored text ID is resolved directly through GetTStr.
                result._str = bConst_ResetActivationTextUseLanguageId ?
                    ((IBuildContext)buildcontext).Services.TextLibraryService().GetTStr(LocalizationTableBuilder.ToTextLibItem(bConst_ResetActivationTextText, ((IBuildContext)buildcontext).Services.TextLibraryContext(), ((IBuildContext)buildcontext).Services.LanguageService())) :
                    ((IBuildContext)buildcontext).Services.TextLibraryService().GetTStr(bConst_ResetActivationTextTextId);
            }
            return result;
        }


        #endregion


        #region DataPackage2_1

        /// <summary>
        /// Appends exactly one title font and one column font per configured language, in language
        /// order, so both lists line up with the language list. Calling it again on the same table
        /// appends a second set.
        /// </summary>
        public static void FillFontLists(this object normalModel, object tableinfo, object buildcontext)
        {
            IReadonlyLanguageConfigService languageservice = ((IBuildContext)buildcontext).Services.LanguageService();
            IEnumerable<IReadonlyLanguageConfigItem> languages = languageservice.Languages;
            // First throws InvalidOperationException if no language has Id 1. That language's font
            // is the fallback whenever the model is language independent.
            IReadonlyLanguageConfigItem defaultlanguage = languages.First(p => p.Id == 1);

            foreach (var item in languages)
            {
                // When the title is hidden, an empty TFont still fills this language's title slot
                // and keeps the title list aligned.
                if (((AlertAndEventNormalModel)normalModel).ShowCurrentTitle())
                {
                    IReadonlyFont titlefont;
                    // A language-independent model uses its entry for language 1 for every
                    // language and falls back to the default language font when that entry is
                    // absent.
                    if (((AlertAndEventNormalModel)normalModel).IsLanguageIndependent)
                    {
                        titlefont = ((AlertAndEventNormalModel)normalModel).TitleFont.ContainsKey(1) ? ((AlertAndEventNormalModel)normalModel).TitleFont[1] : null;
                        AddFont(normalModel, tableinfo, buildcontext, titlefont ?? defaultlanguage.Font);
                    }
                    else
                    {
                        // Otherwise each language looks up its own title font and falls back to
                        // that language's configured font.
                        titlefont = ((AlertAndEventNormalModel)normalModel).TitleFont.ContainsKey(item.Id) ? ((AlertAndEventNormalModel)normalModel).TitleFont[item.Id] : null;
                        AddFont(normalModel, tableinfo, buildcontext, titlefont ?? item.Font);
                    }
                }
                else
                {
                    ((TCmpList)tableinfo).TitleFonts.Add(new TFont());
                }

                // AddFont has already added the column font when the list shares the title font
                // and the title is shown, so skipping here avoids a second entry. If the title is
                // hidden, the list font is built below even when shared fonts are on.
                if (((AlertAndEventNormalModel)normalModel).IsListFontSameAsTitle && ((AlertAndEventNormalModel)normalModel).ShowCurrentTitle())
                {
                    continue;
                }

                // listfont stays null when no entry exists, and then fallbackfont is built
                // instead.
                FontModel listfont;
                object fallbackfont;
                if (((AlertAndEventNormalModel)normalModel).IsLanguageIndependent)
                {
                    listfont = ((AlertAndEventNormalModel)normalModel).ListFont.ContainsKey(1) ? ((AlertAndEventNormalModel)normalModel).ListFont[1] : null;
                    fallbackfont = defaultlanguage.Font;
                }
                else
                {
                    listfont = ((AlertAndEventNormalModel)normalModel).ListFont.ContainsKey(item.Id) ? ((AlertAndEventNormalModel)normalModel).ListFont[item.Id] : null;
                    fallbackfont = item.Font;
                }
                ((TCmpList)tableinfo).ColumnFonts.Add(
                    listfont == null ?
                    FontRecords.FontMapper.BuildTFont(fallbackfont, buildcontext) :
                    FontRecords.FontMapper.BuildTFont(listfont, buildcontext)
                );
            }
        }

        /// <summary>
        /// Adds the title font and, when the list shares it, the same font as this language's
        /// column font. FillFontLists relies on this to skip its own column entry.
        /// </summary>
        private static void AddFont(object normalModel, object tableinfo, object buildcontext, object font)
        {
            ((TCmpList)tableinfo).TitleFonts.Add(FontRecords.FontMapper.BuildTFont(font, buildcontext));
            if (((AlertAndEventNormalModel)normalModel).IsListFontSameAsTitle)
            {
                ((TCmpList)tableinfo).ColumnFonts.Add(FontRecords.FontMapper.BuildTFont(font, buildcontext));
            }
        }
        #endregion

    }
}
