/*
 * Converts an alert-and-event part model into the style, row and font records the device build
 * needs, through extension methods on an untyped model that each cast it to
 * AlertAndEventNormalModel. Colours are converted with the local device's colour depth and
 * reverse-colour setting, taken from the BuildContext services. Each of the four status-row
 * methods picks one event item and one set of colour and text settings, then passes them to the
 * shared CreateEventRow helper. ApplyLanguageFonts walks every configured language and adds
 * matching entries to the title-font and list-font collections of a ComponentList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AddEXNuhbkP616Q9Txn;
using B80P1ExcrQ9iLEq8igU;
using BgvdQoMWKgddA7ZfYxL;
using Bm8kHaxyPIDjQddGswR;
using BO4KWHv4wYnp9PFXu3p;
using CounterHolders;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FontRecords;
using GUYwlhcQp2Ept6ZPZT8;
using kXn7GPxZJFP1EEBkmG6;
using O5YATceyV3CYKy0dXXJ;
using PGPXesdGcK1c4DQFEQu;
using ServiceHost;
using UtntkT8kHxpXbe6GLFr;

namespace AlertAndEventBindings
{
    /// <summary>
    /// Every public method casts its object arguments to concrete types, so passing a different
    /// model or context type throws InvalidCastException.
    /// </summary>
    internal static class AlertAndEventExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AlarmStyle CreateAlarmStyle(this object model, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            // A marquee-category part gets a default AlarmStyle with no highlight, and the device
            // service is never queried for it.
            if (normalModel.AlarmCategory == AlarmCategory.Marquee)
            {
                return new AlarmStyle();
            }
            // The colour depth and reverse flag of the local device decide how the hex-style
            // colour string is converted in ColorHelper.ToColor.
            ILocalDevice localDevice = (ILocalDevice)((IReadonlyDeviceService)((BuildContext)context).Services
                .DeviceService).GetLocalDevice();
            return new AlarmStyle
            {
                HighlightEnabled = 1,
                HighlightMode = 1,
                HighlightColor = ColorHelper.ToColor(
                    (string)normalModel.HighlightColor,
                    localDevice.ColorBits,
                    localDevice.ReverseColor)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MarqueeStyle BuildMarqueeStyle(this object model)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            MarqueeStyle style;
            // A null result means no marquee style at all: the part is not a marquee and its
            // content overflow action is None.
            if (normalModel.ContentOverflowAction == ContentOverflowActions.None
                && normalModel.AlarmCategory != AlarmCategory.Marquee)
            {
                return null;
            }
            style = new MarqueeStyle();
            // A non-marquee part with overflow scrolling only needs a step and speed, and its
            // Flags are left as the new style has them. Convert.ToUInt32 throws rather than
            // wrapping if a value is negative.
            if (normalModel.AlarmCategory != AlarmCategory.Marquee)
            {
                style.Step = Convert.ToUInt32(normalModel.ContentOverflowScrollStep);
                style.Speed = Convert.ToUInt32(normalModel.ContentOverflowScrollSpeed);
                return style;
            }
            // The marquee mode is stored as a small code in Flags, from 0 to 3. Continuous ORs in
            // 0, so Flags keeps its initial value, and an unknown mode throws with the mode name
            // in the message.
            switch (normalModel.MarqueeMode)
            {
                case MarqueeMode.Continuous:
                    style.Flags |= 0u;
                    break;

                case MarqueeMode.Reverse:
                    style.Flags |= 1u;
                    break;

                case MarqueeMode.Bounce:
                    style.Flags |= 2u;
                    break;

                case MarqueeMode.ReverseBounce:
                    style.Flags |= 3u;
                    break;

                default:
                    throw new InvalidOperationException("移动方式异常:" + normalModel.MarqueeMode.ToString());
            }
            // For marquees, speed and step come from the marquee settings, not the overflow scroll
            // settings used above.
            style.Speed = Convert.ToUInt32(normalModel.MarqueeMoveSpeed);
            style.Step = Convert.ToUInt32(normalModel.MarqueeMoveStep);
            return style;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTimeStyle BuildDateTimeStyle(this object model)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            // Flags packs the three formats into separate bit ranges. The date order uses the low
            // two bits (1 to 3), the time format uses bits 4 and 5 (16, 32, 48), and bit 8 (256)
            // marks a four-digit year. For example, DayMonthYear with HourMinuteSecond and a
            // four-digit year gives 2 | 48 | 256 = 306.
            DateTimeStyle style = new DateTimeStyle();
            switch (normalModel.DateFormat)
            {
                case DateFormat.MonthDayYear:
                    style.Flags |= 1u;
                    break;

                case DateFormat.DayMonthYear:
                    style.Flags |= 2u;
                    break;

                case DateFormat.YearMonthDay:
                    style.Flags |= 3u;
                    break;

                default:
                    // Any date format outside the three handled values aborts the build instead of
                    // emitting a style with a zero date code.
                    throw new InvalidOperationException("日期格式类型异常:" + normalModel.DateFormat.ToString());
            }
            switch (normalModel.TimeFormat)
            {
                case TimeFormat.HourMinute:
                    style.Flags |= 16u;
                    break;

                case TimeFormat.MinuteSecond:
                    style.Flags |= 32u;
                    break;

                case TimeFormat.HourMinuteSecond:
                    style.Flags |= 48u;
                    break;

                default:
                    throw new InvalidOperationException("时间格式类型异常:" + normalModel.TimeFormat.ToString());
            }
            if (normalModel.DisplayFourDigitYear)
            {
                style.Flags |= 256u;
            }
            // The separator is stored as the ASCII code of the character placed between date
            // fields.
            switch (normalModel.DateSeparator)
            {
                case DateSeparator.Slash:
                    style.Separator = 47; // '/'
                    break;

                case DateSeparator.Dash:
                    style.Separator = 45; // '-'
                    break;

                case DateSeparator.Dot:
                    style.Separator = 46; // '.'
                    break;

                default:
                    throw new InvalidOperationException("分隔符类型异常:" + normalModel.DateSeparator.ToString());
            }
            style.Reserved = 0;
            return style;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CounterHolder BuildEventItemList(this object model, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            CounterHolder holder = new CounterHolder();
            // Only visible items become entries, and they keep the order that GetCurrentEventItems
            // returns them in. The true argument and the label and language flags are passed
            // through unchanged to EventFactory.CreateItem, whose result must be a CounterState.
            foreach (AlertAndEventItemModel item in normalModel.GetCurrentEventItems().Where(i => i.IsVisible))
            {
                holder.GetItems().Add((CounterState)EventFactory.CreateItem(
                    item,
                    context,
                    true,
                    normalModel.UseLabel,
                    normalModel.IsLanguageIndependent));
            }
            return holder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventRow FindFirstTriggerRow(this object model, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            // This takes the first AlarmTrigger item. If there is none, item is null and
            // CreateEventRow returns a row with colours but no text.
            AlertAndEventItemModel item = normalModel.GetCurrentEventItems()
                .FirstOrDefault(i => i.AlertAndEventType == AlertAndEventTypes.AlarmTrigger);
            return CreateEventRow(
                item,
                normalModel.UseLabel,
                normalModel.AlarmStateTriggerColor,
                normalModel.AlarmStateTriggerText,
                normalModel.AlarmStateTriggerTextId,
                context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventRow FindFirstConfirmRow(this object model, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            // This uses the first AlarmConfirm item with the confirmed-state colour and texts.
            AlertAndEventItemModel item = normalModel.GetCurrentEventItems()
                .FirstOrDefault(i => i.AlertAndEventType == AlertAndEventTypes.AlarmConfirm);
            return CreateEventRow(
                item,
                normalModel.UseLabel,
                normalModel.AlarmStateConfirmColor,
                normalModel.AlarmStateConfirmText,
                normalModel.AlarmStateConfirmTextId,
                context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventRow FindFirstToConfirmRow(this object model, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            // This looks up the same AlarmConfirm item as FindFirstConfirmRow but uses the
            // to-confirm colour and texts, so the two rows differ only in those settings.
            AlertAndEventItemModel item = normalModel.GetCurrentEventItems()
                .FirstOrDefault(i => i.AlertAndEventType == AlertAndEventTypes.AlarmConfirm);
            return CreateEventRow(
                item,
                normalModel.UseLabel,
                normalModel.AlarmToConfirmColor,
                normalModel.AlarmToConfirmText,
                normalModel.AlarmToConfirmTextId,
                context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventRow FindFirstResumeRow(this object model, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            // This looks up the same AlarmTrigger item as FindFirstTriggerRow but pairs it with
            // the resume colour and texts.
            AlertAndEventItemModel item = normalModel.GetCurrentEventItems()
                .FirstOrDefault(i => i.AlertAndEventType == AlertAndEventTypes.AlarmTrigger);
            return CreateEventRow(
                item,
                normalModel.UseLabel,
                normalModel.AlarmStateResumeColor,
                normalModel.AlarmStateResumeText,
                normalModel.AlarmStateResumeTextId,
                context);
        }

        /// <summary>
        /// Builds one status row. The colours are always set, while the text is filled only for a
        /// visible item. labelTexts is used when useLabel is true, and textId otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static EventRow CreateEventRow(
            object item,
            bool useLabel,
            object color,
            IDictionary<int, string> labelTexts,
            Guid textId,
            object context)
        {
            var buildContext = (BuildContext)context;
            ILocalDevice localDevice = buildContext.Services.DeviceService.GetLocalDevice();
            // The foreground and background are both converted from the same colour string, so the
            // two are always equal. The mode is fixed at 1.
            EventRow row = new EventRow
            {
                Colors = new ColorPair
                {
                    Mode = 1u,
                    ForeColor = ColorHelper.ToColor((string)color, localDevice.ColorBits, localDevice.ReverseColor),
                    BackColor = ColorHelper.ToColor((string)color, localDevice.ColorBits, localDevice.ReverseColor)
                }
            };
            // With a null or hidden item, Text stays unset, so the row shows just its colour.
            if (item != null && ((AlertAndEventItemModel)item).IsVisible)
            {
                // In label mode, TextLookup.Resolve picks a string from the per-language
                // dictionary using the text library and language service, and the result is turned
                // into a TStr. Otherwise the text is fetched by its Guid id.
                row.Text = useLabel
                    ? buildContext.Services.TextService.GetTStr(
                        TextLookup.Resolve(
                            labelTexts,
                            buildContext.Services.TextLibrary,
                            buildContext.Services.LanguageService))
                    : buildContext.Services.TextService.GetTStr(textId);
            }
            return row;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyLanguageFonts(this object model, object components, object context)
        {
            var normalModel = (AlertAndEventNormalModel)model;
            var componentList = (ComponentList)components;
            var languageService = (IReadonlyLanguageConfigService)((BuildContext)context).Services.LanguageService;
            // The language with Id 1 is the fallback font source for language-independent parts.
            // First throws if no such language exists, even when the part is not
            // language-independent, because this line runs before the loop.
            IReadonlyLanguageConfigItem defaultLanguage = languageService.Languages.First(l => l.Id == 1);
            // Each language adds exactly one title entry and one list entry, so both collections
            // stay aligned by index with Languages.
            foreach (IReadonlyLanguageConfigItem language in languageService.Languages)
            {
                // When the title is hidden, an empty ComponentItem still fills that language's
                // title slot to keep the indexes aligned.
                if (normalModel.ShowCurrentTitle())
                {
                    FontModel titleFont = null;
                    if (normalModel.IsLanguageIndependent)
                    {
                        // A language-independent part reads its font only under key 1. It falls
                        // back to the Id 1 language's font when that key is missing.
                        if (normalModel.TitleFont.ContainsKey(1))
                        {
                            titleFont = normalModel.TitleFont[1];
                        }
                        ApplyFontRow(model, components, context, (object)titleFont ?? defaultLanguage.Font);
                    }
                    else
                    {
                        // Each language uses its own title font entry if one exists, and otherwise
                        // its configured language font.
                        if (normalModel.TitleFont.ContainsKey(language.Id))
                        {
                            titleFont = normalModel.TitleFont[language.Id];
                        }
                        ApplyFontRow(model, components, context, (object)titleFont ?? language.Font);
                    }
                }
                else
                {
                    componentList.GetTitleFonts().Add(new ComponentItem());
                }

                // ApplyFontRow has already added the list entry in this case, so continuing avoids
                // adding a second one for the same language.
                if (normalModel.IsListFontSameAsTitle && normalModel.ShowCurrentTitle())
                {
                    continue;
                }

                // Without a shown title, or when list and title fonts differ, the list font is
                // resolved with the same key-1 or language-Id rules as the title font.
                FontModel listFont = null;
                if (normalModel.IsLanguageIndependent)
                {
                    if (normalModel.ListFont.ContainsKey(1))
                    {
                        listFont = normalModel.ListFont[1];
                    }
                    componentList.GetListFonts().Add((ComponentItem)(listFont == null
                        ? FontAttributeBuilder.BuildFontAttributes(defaultLanguage.Font, context)
                        : FontAttributeBuilder.BuildFontAttributes(listFont, context)));
                }
                else
                {
                    if (normalModel.ListFont.ContainsKey(language.Id))
                    {
                        listFont = normalModel.ListFont[language.Id];
                    }
                    componentList.GetListFonts().Add((ComponentItem)(listFont == null
                        ? FontAttributeBuilder.BuildFontAttributes(language.Font, context)
                        : FontAttributeBuilder.BuildFontAttributes(listFont, context)));
                }
            }
        }

        /// <summary>
        /// Adds the title font entry and, when the list shares the title font, an identical list
        /// entry built from the same font. ApplyLanguageFonts relies on this to skip its own list
        /// step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyFontRow(object model, object components, object context, object font)
        {
            ((ComponentList)components).GetTitleFonts()
                .Add((ComponentItem)FontAttributeBuilder.BuildFontAttributes(font, context));
            if (((AlertAndEventNormalModel)model).IsListFontSameAsTitle)
            {
                ((ComponentList)components).GetListFonts()
                    .Add((ComponentItem)FontAttributeBuilder.BuildFontAttributes(font, context));
            }
        }
    }
}
