/*
 * Converts an alert-and-event component model into the build structures the HMI runtime uses: a
 * highlight pen, a scroll setting, a date/time format word, list items, four alarm status blocks
 * and per-language font tables. The public extension methods take the model as `a` and, where
 * device, service or text data is needed, a build context as `b`, `c` or `i`. Their results are
 * assembled through the small internal accessors at the end of the class. Those accessors cast the
 * model or the service objects and read one property or call one service each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;

namespace AlertAndEventConversion
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using System.Runtime.CompilerServices;

    using Common = FenviDor.Build.Common;

    /// <summary>
    /// All parameters are typed `object` and cast at the point of use. Passing a model or context
    /// of another type fails with InvalidCastException inside whichever accessor first casts it.
    /// </summary>
    static class AlertAndEventConverters
    {
        /// <summary>
        /// Builds the outline pen used to highlight the component, coloured for the local device's
        /// colour depth and byte order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.TPen CreateHighlightPen(this object a, object b)
        {
            // A Warning-category component gets a pen built with no initialisers. The device
            // lookup below is not reached.
            if (GetAlarmCategory(a) == AlarmCategory.Warning)
            {
                return new Common.Structs.TPen();
            }
            // Follows the chain context to service container to project builder to local device,
            // so the pen colour can be converted to that device's colour bit depth.
            var localDevice = (ILocalDevice)InvokeGetLocalDevice(GetDeviceServices(GetServices(b)));
            // Flag 1 and width 1 are fixed values. The colour string comes from the model's
            // HighlightColor and is packed by ColorHelper.ToColor, with the BGR choice taken from
            // the build service for the current model.
            var t = new Common.Structs.TPen
            {
                _flag = 1,
                _width = 1,
                _c = ToColorValue(GetHighlightColor(a), GetColorBits(localDevice), GetBuildFlag(GetBuildServiceInstance()))
            };
            return t;
        }

        /// <summary>
        /// Produces scroll settings. Non-Warning components use the content-overflow step and
        /// speed, and Warning components use the marquee direction, step and speed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.ScrollInf GetMarqueeScrollInfo(this object a)
        {
            // Null means no scrolling. It is returned only for a non-Warning component whose
            // overflow action is NotScroll, because a Warning component always gets scroll info.
            if (GetContentOverflowAction(a) == ContentOverflowActions.NotScroll && GetAlarmCategory(a) != AlarmCategory.Warning)
            {
                return null;
            }
            var scrollInf = new Common.Structs.ScrollInf();
            // For non-Warning components `_flag` is left as constructed. Only step and speed are
            // set.
            if (GetAlarmCategory(a) != AlarmCategory.Warning)
            {
                scrollInf._step = ToUnsigned(GetContentOverflowScrollStep(a));
                scrollInf._speed = ToUnsigned(GetContentOverflowScrollSpeed(a));
                return scrollInf;
            }

            // Maps the marquee direction onto the low two bits of `_flag`: left is 1, right is 2,
            // both (left first) is 3, and no scroll adds nothing.
            switch (GetMarqueeMode(a))
            {
                case MarqueeMode.LeftScroll:
                    scrollInf._flag |= 1;
                    break;
                case MarqueeMode.RightScroll:
                    scrollInf._flag |= 2;
                    break;
                case MarqueeMode.NoScroll:
                    scrollInf._flag |= 0;
                    break;
                case MarqueeMode.BothScroll_Left_Right_First:
                    scrollInf._flag |= 3;
                    break;
                default:
                    // Any marquee mode value outside the four handled cases aborts the conversion
                    // with InvalidOperationException.
                    throw new InvalidOperationException("移动方式异常:" + GetMarqueeMode(a));
            }
            // ToUnsigned uses Convert.ToUInt32, so a negative step or speed throws
            // OverflowException instead of wrapping.
            scrollInf._step = ToUnsigned(GetMarqueeMoveStep(a));
            scrollInf._speed = ToUnsigned(GetMarqueeMoveSpeed(a));
            return scrollInf;
        }

        /// <summary>
        /// Packs the date and time display options into one flag word and a separator character.
        /// Example: Year_Month_Day (1), HH_MM_SS (32) and a four-digit year (256) give `_flag` = 1
        /// | 32 | 256 = 289.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.TimeFmt GetDateTimeFormat(this object a)
        {
            var result = new Common.Structs.TimeFmt();
            // Date order takes values 1 to 3 in the lowest bits. An unknown order throws before
            // any other field is set.
            switch (GetDateFormat(a))
            {
                case DateFormat.Year_Month_Day:
                    result._flag |= 1;
                    break;
                case DateFormat.Day_Month_Year:
                    result._flag |= 2;
                    break;
                case DateFormat.Month_Day_Year:
                    result._flag |= 3;
                    break;
                default:
                    throw new InvalidOperationException("日期格式类型异常:" + GetDateFormat(a));
            }
            // Time precision uses values 16, 32 and 48, which sit above the date-order bits, so
            // OR-ing them cannot disturb the date value.
            switch (GetTimeFormat(a))
            {
                case TimeFormat.HH_MM:
                    result._flag |= 16;
                    break;
                case TimeFormat.HH_MM_SS:
                    result._flag |= 32;
                    break;
                case TimeFormat.HH_MM_SS_FF:
                    result._flag |= 48;
                    break;
                default:
                    throw new InvalidOperationException("时间格式类型异常:" + GetTimeFormat(a));
            }
            // Bit 256 is added only when the model asks for a four-digit year. Otherwise the year
            // bit stays clear.
            if (GetDisplayFourDigitYear(a))
            {
                result._flag |= 256;
            }
            // The separator is stored as a character code: 47 is '/', 45 is '-' and 46 is '.',
            // matching the Slash, LineConnector and Dot cases.
            switch (GetDateSeparator(a))
            {
                case DateSeparator.Slash:
                    result._sepChar = 47;
                    break;
                case DateSeparator.LineConnector:
                    result._sepChar = 45;
                    break;
                case DateSeparator.Dot:
                    result._sepChar = 46;
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + GetDateSeparator(a));
            }
            // `_res` is explicitly zeroed after the other fields are filled.
            result._res = 0;
            return result;
        }

        /// <summary>
        /// Builds the list-item offset table from the model's current event items, passing context
        /// `b` through to the item builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.ListItmInfOffsTab BuildListItems(this object a, object b)
        {
            var typ = new Common.Structs.ListItmInfOffsTab();
            // Only items with IsVisible set are converted, and they are added in the order
            // GetCurrentEventItems returns them.
            foreach (var item in ((AlertAndEventNormalModel)a).GetCurrentEventItems().Where(p => p.IsVisible))
            {
                try
                {
                    // The third argument to the item builder is always true here, while UseLabel
                    // and IsLanguageIndependent come from the model. An item whose conversion
                    // throws is caught and left out, and the loop continues with the next item.
                    typ.References.Add((Common.Structs.ListItmInf)CreateListItem(item, b, true, GetUseLabel(a), GetIsLanguageIndependent(a)));
                }
                catch (Exception)
                {
                }
            }
            return typ;
        }

        /// <summary>
        /// Status block for the alarm-trigger state. It uses the first item of type Alarm together
        /// with the trigger colour, texts and text id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.EvtStatusInf GetAlarmTriggerStatus(this object a, object b)
        {
            return CreateEventStatus(
                ((AlertAndEventNormalModel)a).GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.Alarm), 
                GetUseLabel(a),
                GetAlarmStateTriggerColor(a), 
                ((AlertAndEventNormalModel)a).AlarmStateTriggerText, 
                GetAlarmStateTriggerTextId(a), 
                b);
        }

        /// <summary>
        /// Status block for the alarm-confirmed state. It uses the first AlarmConfirm item with the
        /// confirm colour, texts and text id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.EvtStatusInf GetAlarmConfirmStatus(this object a, object b)
        {
            return CreateEventStatus(
                ((AlertAndEventNormalModel)a).GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.AlarmConfirm), 
                GetUseLabel(a),
                GetAlarmStateConfirmColor(a), 
                ((AlertAndEventNormalModel)a).AlarmStateConfirmText, 
                GetAlarmStateConfirmTextId(a),
                b);
        }

        /// <summary>
        /// Selects the same first AlarmConfirm item as the confirm status, and differs only in
        /// using the to-confirm colour, texts and text id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.EvtStatusInf GetAlarmToConfirmStatus(this object a, object b)
        {
            return CreateEventStatus(
                ((AlertAndEventNormalModel)a).GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.AlarmConfirm), 
                GetUseLabel(a),
                GetAlarmToConfirmColor(a), 
                ((AlertAndEventNormalModel)a).AlarmToConfirmText, 
                GetAlarmToConfirmTextId(a), 
                b);
        }

        /// <summary>
        /// Selects the same first Alarm item as the trigger status, and differs only in using the
        /// resume colour, texts and text id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Structs.EvtStatusInf GetAlarmResumeStatus(this object a, object b)
        {
            return CreateEventStatus(
                ((AlertAndEventNormalModel)a).GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.Alarm), 
                GetUseLabel(a),
                GetAlarmStateResumeColor(a), 
                ((AlertAndEventNormalModel)a).AlarmStateResumeText, 
                GetAlarmStateResumeTextId(a),
                b);
        }

        /// <summary>
        /// Shared builder for the four status blocks. `a` is the selected item or null, `b` is
        /// UseLabel, `c` the colour string, `f` the per-language texts, `g` the text-library id and
        /// `i` the build context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Common.Structs.EvtStatusInf CreateEventStatus(object a, bool b, object c, System.Collections.Generic.IDictionary<int, string> f, System.Guid g, object i)
        {
            var localDevice = ((BuildContexts.BuildContext)i).Services.GetHmiProjectBuilder().GetLocalDevice();
            // The brush background and pattern are both set from the same colour string. The brush
            // is filled even when there is no item, so a status block always carries a colour.
            var w = new Common.Structs.EvtStatusInf
            {
                _brh = new Common.Structs.TBrush
                {
                    _flag = 1,
                    _bk = Torvoto.Presentation.ColorHelper.ToColor((string)c, localDevice.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = Torvoto.Presentation.ColorHelper.ToColor((string)c, localDevice.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel()),
                }
            };

            // Text is attached only when a matching item exists and is visible. Otherwise `_str`
            // keeps its constructed value.
            if (a != null && ((AlertAndEventItemModel)a).IsVisible)
            {
                // With UseLabel true, the per-language dictionary `f` is passed with the text
                // library data and language service to LocalizationKeys.G6O1YBfT4U, and the result
                // goes to GetTStr. With UseLabel false, GetTStr receives the text-library id `g`
                // directly.
                w._str = b ? ((BuildContexts.BuildContext)i).Services.GetTextLibService().GetTStr(u1FLD1kVVoibeGSWTtM.LocalizationKeys.G6O1YBfT4U(f, ((BuildContexts.BuildContext)i).Services.GetTextLibraryData(), ((BuildContexts.BuildContext)i).Services.GetLanguageServiceInstance())) : ((BuildContexts.BuildContext)i).Services.GetTextLibService().GetTStr(g);
            }
            return w;
        }

        /// <summary>
        /// Fills the title and column font lists of the TCmpList in `b`, one entry in each list per
        /// configured language, in language order. Every branch below adds exactly one title entry
        /// and one column entry per language.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyFonts(this object a, object b, object c)
        {
            // The language with Id 1 serves as the default. First throws InvalidOperationException
            // when no language has that id.
            var defaultLanguage = ((IReadonlyLanguageConfigService)GetLanguageService(GetServices(c))).Languages.First(p => p.Id == 1);
            foreach (var i in ((IReadonlyLanguageConfigService)GetLanguageService(GetServices(c))).Languages)
            {
                // When the title is hidden, an empty TFont is added instead, so the title list
                // stays aligned with the language list.
                if (ShouldShowCurrentTitle(a))
                {
                    if (GetIsLanguageIndependent(a))
                    {
                        // In language-independent mode every language reuses the title font stored
                        // under key 1, falling back to the default language's font.
                        var titleFont = ((AlertAndEventNormalModel)a).TitleFont.ContainsKey(1) ? ((AlertAndEventNormalModel)a).TitleFont[1] : null;
                        AddFonts(a, b, c, titleFont ?? GetFont(defaultLanguage));
                    }
                    else
                    {
                        // Otherwise each language looks up its own id in TitleFont, falling back
                        // to that language's configured font.
                        var titleFont = ((AlertAndEventNormalModel)a).TitleFont.ContainsKey(GetId(i)) ? ((AlertAndEventNormalModel)a).TitleFont[GetId(i)] : null;
                        AddFonts(a, b, c, titleFont ?? GetFont(i));
                    }
                }
                else
                {
                    ((Common.Structs.TCmpList)b).TitleFonts.Add(new Common.Structs.TFont());
                }

                // AddFonts has already added the column font for this language in this case.
                // Continuing here prevents a second column entry.
                if (GetIsListFontSameAsTitle(a) && ShouldShowCurrentTitle(a))
                {
                    continue;
                }

                if (GetIsLanguageIndependent(a))
                {
                    // Language-independent list font, looked up under key 1, with the default
                    // language's font as fallback.
                    var listFont = ((AlertAndEventNormalModel)a).ListFont.ContainsKey(1) ? ((AlertAndEventNormalModel)a).ListFont[1] : null;
                    ((Common.Structs.TCmpList)b).ColumnFonts.Add((Common.Structs.TFont)((object)listFont == null ? ConvertFont(GetFont(defaultLanguage), c) : ConvertFont(listFont, c)));
                }
                else
                {
                    // Per-language list font, looked up by the language's id, with that language's
                    // font as fallback.
                    var listFont = ((AlertAndEventNormalModel)a).ListFont.ContainsKey(GetId(i)) ? ((AlertAndEventNormalModel)a).ListFont[GetId(i)] : null;
                    ((Common.Structs.TCmpList)b).ColumnFonts.Add((Common.Structs.TFont)((object)listFont == null ? ConvertFont(GetFont(i), c) : ConvertFont(listFont, c)));
                }
            }
        }

        /// <summary>
        /// Adds the converted title font and, when the list shares the title font, the same
        /// conversion to the column list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddFonts(object a, object b, object c, object f)
        {
            ((Common.Structs.TCmpList)b).TitleFonts.Add((Common.Structs.TFont)ConvertFont(f, c));
            if (GetIsListFontSameAsTitle(a))
            {
                ((Common.Structs.TCmpList)b).ColumnFonts.Add((Common.Structs.TFont)ConvertFont(f, c));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static AlarmCategory GetAlarmCategory(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmCategory;
        }

        /// <summary>
        /// This and the next two accessors form the chain from build context to service container
        /// to project builder to local device, used by CreateHighlightPen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((BuildContexts.BuildContext)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceServices(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeGetLocalDevice(object a)
        {
            return ((IReadonlyDeviceService)a).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHighlightColor(object a)
        {
            return ((AlertAndEventNormalModel)a).HighlightColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a)
        {
            return ((ILocalDevice)a).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBuildServiceInstance()
        {
            return FenviDor.Build.BuildService.Instance;
        }

        /// <summary>
        /// Asks the build service whether the current model stores colours in BGR order. The answer
        /// feeds every colour conversion in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBuildFlag(object a)
        {
            return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
        }

        /// <summary>
        /// Converts a colour string for a device colour depth `b` and byte order `c` into the
        /// packed uint the build structures store.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object a, int b, bool c)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ContentOverflowActions GetContentOverflowAction(object a)
        {
            return ((AlertAndEventNormalModel)a).ContentOverflowAction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MarqueeMode GetMarqueeMode(object a)
        {
            return ((AlertAndEventNormalModel)a).MarqueeMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMarqueeMoveStep(object a)
        {
            return ((AlertAndEventNormalModel)a).MarqueeMoveStep;
        }

        /// <summary>
        /// Convert.ToUInt32 checks its range, so negative inputs raise OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUnsigned(int a)
        {
            return Convert.ToUInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMarqueeMoveSpeed(object a)
        {
            return ((AlertAndEventNormalModel)a).MarqueeMoveSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetContentOverflowScrollStep(object a)
        {
            return ((AlertAndEventNormalModel)a).ContentOverflowScrollStep;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetContentOverflowScrollSpeed(object a)
        {
            return ((AlertAndEventNormalModel)a).ContentOverflowScrollSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateFormat GetDateFormat(object a)
        {
            return ((AlertAndEventNormalModel)a).DateFormat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TimeFormat GetTimeFormat(object a)
        {
            return ((AlertAndEventNormalModel)a).TimeFormat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDisplayFourDigitYear(object a)
        {
            return ((AlertAndEventNormalModel)a).DisplayFourDigitYear;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateSeparator GetDateSeparator(object a)
        {
            return ((AlertAndEventNormalModel)a).DateSeparator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseLabel(object a)
        {
            return ((AlertAndEventNormalModel)a).UseLabel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsLanguageIndependent(object a)
        {
            return ((AlertAndEventNormalModel)a).IsLanguageIndependent;
        }

        /// <summary>
        /// Forwards to AlertEventItemBuilder.BuildListItem. BuildListItems casts the result to
        /// ListItmInf.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateListItem(object a, object b, bool c, bool f, bool g)
        {
            return AlertEventItems.AlertEventItemBuilder.BuildListItem(a, b, c, f, g);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAlarmStateTriggerColor(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmStateTriggerColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetAlarmStateTriggerTextId(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmStateTriggerTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAlarmStateConfirmColor(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmStateConfirmColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetAlarmStateConfirmTextId(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmStateConfirmTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAlarmToConfirmColor(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmToConfirmColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetAlarmToConfirmTextId(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmToConfirmTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAlarmStateResumeColor(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmStateResumeColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetAlarmStateResumeTextId(object a)
        {
            return ((AlertAndEventNormalModel)a).AlarmStateResumeTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageService(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetLanguageServiceInstance();
        }

        /// <summary>
        /// Decides whether a title font is converted or an empty placeholder is added for each
        /// language in ApplyFonts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ShouldShowCurrentTitle(object a)
        {
            return ((AlertAndEventNormalModel)a).ShowCurrentTitle();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFont(object a)
        {
            return ((IReadonlyLanguageConfigItem)a).Font;
        }

        /// <summary>
        /// Language id used as the key into TitleFont and ListFont when the component is
        /// language-dependent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetId(object a)
        {
            return ((IReadonlyLanguageConfigItem)a).Id;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsListFontSameAsTitle(object a)
        {
            return ((AlertAndEventNormalModel)a).IsListFontSameAsTitle;
        }

        /// <summary>
        /// Maps a font object to its build form using the context `b`. ApplyFonts and AddFonts cast
        /// the result to TFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertFont(object a, object b)
        {
            return FontRecords.ReadonlyFontMapper.ToBuildFont(a, b);
        }
    }
}
