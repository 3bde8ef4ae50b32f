/*
 * Turns a trend chart's scale configuration (a TrendChartScaleModel, passed around as object) into
 * the render structures a device build uses: background and scale-area colors, X-axis settings and
 * Y-axis settings. The three public extension methods are the entry points, and each returns null
 * when the matching enable switch on the model is off. The axis entry points delegate to private
 * layout builders, which pack feature switches into Flags words through masks and BitHelper and
 * fill in line, tick, font and grid data. Colors are converted with the local device's color depth
 * and reverse-color setting, found through the build context's services. The many small internal
 * methods are one-line casts and property reads that the builders share.
 */
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FontConversion;
using System;
using System.Runtime.CompilerServices;

namespace TrendChartScaleMapping
{
    /// <summary>
    /// Holds no state: every method reads only the model and context it is given and returns newly
    /// created objects, so the entry points can be called in any order.
    /// </summary>
    internal static class TrendChartScaleMapper
    {
        /// <summary>
        /// Returns null when neither the background nor the scale-area color is enabled, so callers
        /// must handle a missing render set. Otherwise value 1 in Flags marks a background entry
        /// and value 2 a scale-area entry. Example: with both enabled, 1 | 2 = 3 is ORed into
        /// Flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ScaleRenderSet BuildScaleColors(this object model, object context)
        {
            ScaleRenderSet renderSet = null;
            // The early return comes before the device lookup, so a model with no colors needs no
            // resolvable device.
            if (!GetIsBackgroundColor(model) && !GetIsScaleAreaColor(model))
            {
                return renderSet;
            }

            // The context must be an Options.BuildContext whose Services is a BuildServices; any
            // other type throws InvalidCastException here.
            var device = (ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(context)));
            renderSet = new ScaleRenderSet();

            if (GetIsBackgroundColor(model))
            {
                renderSet.Flags |= 1U;
                // Start and end colors come from the same model color, so the entry holds one
                // color twice; the device's ColorBits and ReverseColor shape each conversion.
                renderSet.BackgroundColors = new BorderColors { Style = 0x1, StartColor = ToColor(GetBackgroundColor(model), GetColorBits(device), GetReverseColor(device)), EndColor = ToColor(GetBackgroundColor(model), GetColorBits(device), GetReverseColor(device)) };
            }

            if (GetIsScaleAreaColor(model))
            {
                renderSet.Flags |= 2U;
                renderSet.ScaleAreaColors = new BorderColors { Style = 0x1, StartColor = ToColor(GetScaleAreaColor(model), GetColorBits(device), GetReverseColor(device)), EndColor = ToColor(GetScaleAreaColor(model), GetColorBits(device), GetReverseColor(device)) };
            }

            return renderSet;
        }

        /// <summary>
        /// X-axis entry point, which returns null when the X scale is off. A value-type bit goes
        /// into Flags only when axis labels are enabled (IsUseFlagX). Layout and date display are
        /// built either way, but the date display itself is null unless labels are on and the axis
        /// is ByDateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XScaleSettings BuildXScaleSettings(this object model, object context, TrendChartDirectionType direction)
        {
            if (!GetIsScaleX(model))
            {
                return null;
            }

            var settings = new XScaleSettings();

            if (GetIsUseFlagX(model))
            {
                TrendChartXScaleValueType valueType = GetXScaleValueType(model);
                if (valueType == TrendChartXScaleValueType.ByData)
                {
                    // ORing zero leaves Flags unchanged, so ByData differs from ByDateTime only by
                    // the absence of value 1.
                    settings.Flags |= (uint)0;
                }
                else if (valueType == TrendChartXScaleValueType.ByDateTime)
                {
                    settings.Flags |= (uint)1;
                }
                else
                {
                    // Any value-type value other than the two handled ones fails the whole build
                    // instead of falling back to a default.
                    throw new InvalidOperationException("未知的X轴刻度类型" + GetXScaleValueType(model).ToString());
                }
            }

            // Both values come through thin wrappers around the private builders BuildXScaleLayout
            // and BuildDateDisplayOptions.
            settings.Layout = GetXScaleLayout(model, context, direction);
            settings.DateDisplay = GetTimeFormat(model);
            return settings;
        }

        /// <summary>
        /// Packs the date/time label format into Flags. The time format picks one of 0x10, 0x20 or
        /// 0x40, and the date format adds a code from 1 to 7 in the low bits; the separator is set
        /// only when the date is shown. Example: HHmmss24 time with MMdd date ORs in 0x10 and 0x4
        /// (0x14), and BitHelper is then called with positions 0xC and 0xD for the combined case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateDisplayOptions BuildDateDisplayOptions(this object model)
        {
            if (!GetIsUseFlagX(model))
            {
                return null;
            }

            // Numeric (ByData) axes have no date labels, so the whole options object is null
            // rather than empty.
            if (GetXScaleValueType(model) != TrendChartXScaleValueType.ByDateTime)
            {
                return null;
            }

            var options = new DateDisplayOptions();

            // The time codes are single values above 0x7, so they never overlap the date codes 1
            // to 7 ORed in below.
            if (GetShowTime(model))
            {
                TrendChartTimeFormat timeFormat = GetTimeScaleFormat(model);
                // An unlisted time format throws, with the format's name added to the message.
                switch (timeFormat)
                {
                case TrendChartTimeFormat.HHmmss:
                    options.Flags |= (uint)0x20;
                    break;
                case TrendChartTimeFormat.HHmmss24:
                    options.Flags |= (uint)0x10;
                    break;
                case TrendChartTimeFormat.hhmmss:
                    options.Flags |= (uint)0x40;
                    break;
                default:
                    string message = "时间格式异常:";
                    TrendChartTimeFormat current = GetTimeScaleFormat(model);
                    throw new InvalidOperationException(message + current.ToString());
                }
            }

            if (GetShowDate(model))
            {
                char separator = (char)0;

                // An unlisted date format adds no date code and raises nothing, unlike the time
                // switch above.
                switch (GetDateFormat(model))
                {
                case DateFormatType.yyyyMMdd:
                    options.Flags |= (uint)0x5;
                    break;
                case DateFormatType.MMdd:
                    options.Flags |= (uint)0x4;
                    break;
                case DateFormatType.ddMM:
                    options.Flags |= (uint)0x6;
                    break;
                case DateFormatType.HHmm:
                    options.Flags |= (uint)0x1;
                    break;
                case DateFormatType.mmss:
                    options.Flags |= (uint)0x2;
                    break;
                case DateFormatType.HHmmss:
                    options.Flags |= (uint)0x3;
                    break;
                case DateFormatType.ss:
                    options.Flags |= (uint)0x7;
                    break;
                }

                // Inside this block ShowDate is already true, so in effect this tests only
                // ShowTime; it marks that date and time are shown together.
                if (GetShowDate(model) && GetShowTime(model))
                {
                    BitHelper.SetBitOn(ref options.Flags, 0xC);
                    BitHelper.SetBitOn(ref options.Flags, 0xD);
                }

                // An unlisted separator leaves separator at (char)0, and that value is stored as
                // is.
                switch (GetDateSeparator(model))
                {
                case DateSeparator.Slash:
                    separator = '/';
                    break;
                case DateSeparator.Line:
                    separator = '-';
                    break;
                case DateSeparator.Dot:
                    separator = '.';
                    break;
                }

                options.Separator = separator;
            }

            return options;
        }

        /// <summary>
        /// Builds the X-axis layout: direction bits, scale line, tick counts and lengths, label
        /// width, font and two grid lines. It is reached only through GetXScaleLayout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DirectionalLayout BuildXScaleLayout(this object model, object context, TrendChartDirectionType direction)
        {
            // The device is resolved first, before the direction is checked, because the
            // scale-line and grid colors need its color depth and reverse setting.
            var device = (ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(context)));
            var layout = new DirectionalLayout();

            // Positions 0 and 1 are set for every X layout, whatever the model's switches say.
            BitHelper.SetBitOn(ref layout.Flags, 0);
            BitHelper.SetBitOn(ref layout.Flags, 0x1);

            // The optional features are ORed in as masks (0x4 sub-scales, 0x8 labels, 0x20 grid)
            // rather than passed to BitHelper as positions.
            if (GetIsUseSubScaleX(model))
            {
                layout.Flags |= (uint)0x4;
            }

            if (GetIsUseFlagX(model))
            {
                layout.Flags |= (uint)0x8;
            }

            if (GetIsXShowGrid(model))
            {
                layout.Flags |= (uint)0x20;
            }

            // 左往右 writes 0 at position 8 and 1 at 0xB, and 右往左 writes 1 and 0; the Y layout uses
            // different values. Any other direction throws, so no partly built layout is returned.
            if (direction == TrendChartDirectionType.左往右)
            {
                BitHelper.SetBit(ref layout.Flags, 0x8, 0u);
                BitHelper.SetBit(ref layout.Flags, 0xB, 1u);
            }
            else if (direction == TrendChartDirectionType.右往左)
            {
                BitHelper.SetBit(ref layout.Flags, 0x8, 1u);
                BitHelper.SetBit(ref layout.Flags, 0xB, 0u);
            }
            else
            {
                throw new InvalidOperationException("方向未定义:" + direction.ToString());
            }

            // The scale line always gets a color with style 1 and width 1, even when ticks and
            // labels are off.
            layout.ScaleLine = new ChannelPointData { Color = ToColor(GetScaleXColor(model), GetColorBits(device), GetReverseColor(device)), LineStyle = 0x1, LineWidth = 0x1 };
            layout.MainScaleBisection = (uint)GetMainScaleBisectionX(model);
            layout.MainScaleLength = (uint)GetMainScaleLengthX(model);
            // When sub-scales are off, zero is written and the model's sub-scale values are
            // ignored.
            layout.SubScaleBisection = (uint)(GetIsUseSubScaleX(model) ? GetSubScaleBisectionX(model) : 0);
            layout.SubScaleLength = (uint)(GetIsUseSubScaleX(model) ? GetSubScaleLengthX(model) : 0);
            // On the X axis LabelDigits is a character width: CalculateTimeLabelLength gives 10
            // for numeric labels, a width derived from the format for date-time labels, and 0 when
            // labels are off.
            layout.LabelDigits = GetTimeFormatFlagsValue(model);

            // With labels off an empty FontItem is stored and FontInfoX is never converted.
            layout.Font = GetIsUseFlagX(model) ? CreateFontObject(GetFontInfoX(model), context) : new FontItem();
            // Slot 0 is the main grid (style 1) and slot 1 the sub grid (style 3), both in
            // XGridColor; with grids off each slot gets a default ChannelPointData rather than
            // null.
            ChannelPointData mainGridLine = GetIsXShowGrid(model) ? new ChannelPointData { Color = ToColor(GetXGridColor(model), GetColorBits(device), GetReverseColor(device)), LineStyle = 0x1, LineWidth = 0x1 } : new ChannelPointData();
            layout.GridLines[0] = mainGridLine;
            ChannelPointData subGridLine = GetIsXShowGrid(model) ? new ChannelPointData { Color = ToColor(GetXGridColor(model), GetColorBits(device), GetReverseColor(device)), LineStyle = 0x3, LineWidth = 0x1 } : new ChannelPointData();
            layout.GridLines[1] = subGridLine;

            // This condition does not check IsUseFlagX, so the combined date-and-time setting is
            // written even when the labels are hidden.
            if (GetXScaleValueType(model) == TrendChartXScaleValueType.ByDateTime && GetShowTime(model) && GetShowDate(model))
            {
                BitHelper.SetBits(ref layout.Flags, 0x10, 0x2, 0x1);
            }

            return layout;
        }

        /// <summary>
        /// Returns the label width the X axis reserves. The width starts from the time format (5
        /// for HHmmss or hhmmss, 8 for HHmmss24), and the date format can only raise it to at least
        /// 5, 8 or 10. Examples: HHmmss24 time with MMdd date gives max(8, 5) = 8; the ss date
        /// format alone gives 10; ByDateTime with neither date nor time shown gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint CalculateTimeLabelLength(object model)
        {
            uint length = 0u;
            if (!GetIsUseFlagX(model))
            {
                return length;
            }

            TrendChartXScaleValueType valueType = GetXScaleValueType(model);
            // Numeric labels use a fixed width of 10.
            if (valueType == TrendChartXScaleValueType.ByData)
            {
                length = 10u;
                return length;
            }

            if (valueType != TrendChartXScaleValueType.ByDateTime)
            {
                throw new InvalidOperationException("未知的X轴刻度类型" + GetXScaleValueType(model).ToString());
            }

            uint width = 0u;

            if (GetShowTime(model))
            {
                TrendChartTimeFormat timeFormat = GetTimeScaleFormat(model);
                switch (timeFormat)
                {
                case TrendChartTimeFormat.HHmmss:
                    width = 5u;
                    break;
                case TrendChartTimeFormat.HHmmss24:
                    width = 8u;
                    break;
                case TrendChartTimeFormat.hhmmss:
                    width = 5u;
                    break;
                default:
                    string message = "未知时间类型";
                    TrendChartTimeFormat current = GetTimeScaleFormat(model);
                    throw new InvalidOperationException(message + current.ToString());
                }
            }

            // An unlisted date format leaves the width taken from the time format unchanged.
            if (GetShowDate(model))
            {
                switch (GetDateFormat(model))
                {
                case DateFormatType.yyyyMMdd:
                case DateFormatType.MMdd:
                case DateFormatType.ddMM:
                    // Each date case sets a lower bound, not an addition, because the width is
                    // only ever raised.
                    if (width < 5u)
                    {
                        width = 5u;
                    }
                    break;
                case DateFormatType.HHmm:
                case DateFormatType.mmss:
                case DateFormatType.HHmmss:
                    if (width < 8u)
                    {
                        width = 8u;
                    }
                    break;
                case DateFormatType.ss:
                    if (width < 10u)
                    {
                        width = 10u;
                    }
                    break;
                }
            }

            length = width;
            return length;
        }

        /// <summary>
        /// Y-axis entry point, which returns null when the Y scale is off. Unlike the X axis, the
        /// value-type bit is written whether or not labels are enabled, and an unknown value type
        /// throws before any layout is built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static YScaleSettings BuildYScaleSettings(this object model,
        object context, TrendChartDirectionType direction)
        {
            if (!GetIsScaleY(model))
            {
                return null;
            }

            var settings = new YScaleSettings();

            TrendChartYScaleValueType valueType = GetYScaleValueType(model);
            if (valueType == TrendChartYScaleValueType.ByData)
            {
                settings.Flags |= (uint)(0);
                // For numeric axes ChannelValue goes into the top byte of Flags. Example:
                // ChannelValue 3 gives 0x03000000; the 32-bit shift keeps only the low 8 bits, so
                // 0x103 also gives 0x03000000.
                settings.Flags |= (uint)(GetChannelValue(model) << 24);
            }
            else if (valueType == TrendChartYScaleValueType.ByDateTime)
            {
                settings.Flags |= (uint)(0x1);
            }
            else
            {
                throw new InvalidOperationException("Y轴刻度类型异常" + GetYScaleValueType(model).ToString());
            }

            // The layout is attached before the value type is read again, so a numeric axis
            // returns below with its layout but no range items.
            settings.Layout = GetYScaleLayout(model, context, direction);

            if (GetYScaleValueType(model) != TrendChartYScaleValueType.ByDateTime)
            {
                return settings;
            }

            // Minimum and maximum become Double data items tied to the device handle and to the
            // value tag and fields from BuildServices; slot 0 holds the minimum and slot 1 the
            // maximum. Services is fetched from the context again for every argument.
            settings.RangeItems[0] = CreateDataItem(GetMinimum(model), DataType.Double, GetDeviceValueTag(GetServices(context)), GetDeviceHandle(GetServices(context)), GetDeviceSecondaryField(GetServices(context)), GetDeviceXField(GetServices(context)));
            settings.RangeItems[1] = CreateDataItem(GetMaximum(model), DataType.Double, GetDeviceValueTag(GetServices(context)), GetDeviceHandle(GetServices(context)), GetDeviceSecondaryField(GetServices(context)), GetDeviceXField(GetServices(context)));
            return settings;
        }

        /// <summary>
        /// Builds the Y-axis layout with the same mask scheme as the X layout (0x4 sub-scales, 0x8
        /// labels, 0x20 grid), plus position 4 through BitHelper for 左往右. Label digits and decimals
        /// come straight from the model here, not from a computed width.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DirectionalLayout BuildYScaleLayout(this object model, object context, TrendChartDirectionType direction)
        {
            var layout = new DirectionalLayout();

            BitHelper.SetBitOn(ref layout.Flags, 0x0);
            BitHelper.SetBitOn(ref layout.Flags, 0x1);

            if (GetIsUseSubScaleY(model))
            {
                layout.Flags |= (uint)0x4;
            }

            if (GetIsUseFlagY(model))
            {
                layout.Flags |= (uint)(0x8);
            }

            // This direction test is separate from the checking one below: an undefined direction
            // skips position 4 here and then throws there.
            if (direction == TrendChartDirectionType.左往右)
            {
                BitHelper.SetBitOn(ref layout.Flags, 0x4);
            }

            if (GetIsYShowGrid(model))
            {
                layout.Flags |= (uint)0x20;
            }

            // 左往右 writes 1 at position 8 and 0 at 0xB; 右往左 writes 0 at both; anything else throws.
            if (direction == TrendChartDirectionType.左往右)
            {
                BitHelper.SetBit(ref layout.Flags, 0x8, 1u);
                BitHelper.SetBit(ref layout.Flags, 0xB, 0u);
            }
            else if (direction == TrendChartDirectionType.右往左)
            {
                BitHelper.SetBit(ref layout.Flags, 0x8, 0u);
                BitHelper.SetBit(ref layout.Flags, 0xB, 0u);
            }
            else
            {
                throw new InvalidOperationException("方向未定义:" + direction.ToString());
            }

            // Unlike the X layout, the device is resolved only after the direction check passes.
            var device = (ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(context)));

            layout.ScaleLine = new ChannelPointData { Color = ToColor(GetScaleYColor(model), GetColorBits(device), GetReverseColor(device)), LineStyle = 0x1, LineWidth = 0x1 };
            layout.MainScaleBisection = (uint)GetMainScaleBisectionY(model);
            layout.MainScaleLength = (uint)GetMainScaleLengthY(model);
            layout.SubScaleBisection = (uint)(GetIsUseSubScaleY(model) ? GetSubScaleBisectionY(model) : 0);
            layout.SubScaleLength = (uint)(GetIsUseSubScaleY(model) ? GetSubScaleLengthY(model) : 0);
            // With labels off, digits and decimals are written as 0, whatever the model's Interge
            // and Decimal hold.
            layout.LabelDigits = (uint)(GetIsUseFlagY(model) ? GetInteger(model) : 0);
            layout.LabelDecimals = (uint)(GetIsUseFlagY(model) ? GetDecimal(model) : 0);
            layout.Font = GetIsUseFlagY(model) ? CreateFontObject(GetFontInfoY(model), context) : new FontItem();
            // Same grid pattern as the X axis: slot 0 is the main grid with style 1, slot 1 the
            // sub grid with style 3, both in YGridColor, and default entries when grids are off.
            ChannelPointData mainGridLine = GetIsYShowGrid(model) ? new ChannelPointData { Color = ToColor(GetYGridColor(model), GetColorBits(device), GetReverseColor(device)), LineStyle = 0x1, LineWidth = 0x1 } : new ChannelPointData();
            layout.GridLines[0] = mainGridLine;
            ChannelPointData subGridLine = GetIsYShowGrid(model) ? new ChannelPointData { Color = ToColor(GetYGridColor(model), GetColorBits(device), GetReverseColor(device)), LineStyle = 0x3, LineWidth = 0x1 } : new ChannelPointData();
            layout.GridLines[1] = subGridLine;
            return layout;
        }

        /// <summary>
        /// Model accessors like this one cast to TrendChartScaleModel and read one property; a
        /// model of any other type throws InvalidCastException, and a null model throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsBackgroundColor(object model)
        {
            return ((TrendChartScaleModel)model).IsBackgroundColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsScaleAreaColor(object model)
        {
            return ((TrendChartScaleModel)model).IsScaleAeraColor;
        }

        /// <summary>
        /// The context and services accessors cast the same way, so every entry point that touches
        /// the device needs an Options.BuildContext whose Services is a BuildServices.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((Options.BuildContext)context).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceHandle(object services)
        {
            return ((BuildServices)services).DeviceHandle;
        }

        /// <summary>
        /// The device handle from BuildServices is treated as an IReadonlyDeviceService, and the
        /// callers cast the result to ILocalDevice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object deviceService)
        {
            return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object model)
        {
            return ((TrendChartScaleModel)model).BackgroundColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((ILocalDevice)device).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object device)
        {
            return ((ILocalDevice)device).ReverseColor;
        }

        /// <summary>
        /// Model colors are cast to string before conversion, so a color stored as any other type
        /// throws InvalidCastException here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColor(object color, int colorBits, bool reverseColor)
        {
            return ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScaleAreaColor(object model)
        {
            return ((TrendChartScaleModel)model).ScaleAeraColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsScaleX(object model)
        {
            return ((TrendChartScaleModel)model).IsScaleX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseFlagX(object model)
        {
            return ((TrendChartScaleModel)model).IsUseFlagX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TrendChartXScaleValueType GetXScaleValueType(object model)
        {
            return ((TrendChartScaleModel)model).XScaleValueType;
        }

        /// <summary>
        /// Forwards unchanged to the private builder; GetTimeFormat, GetTimeFormatFlagsValue and
        /// GetYScaleLayout wrap their builders the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DirectionalLayout GetXScaleLayout(object model, object context, TrendChartDirectionType direction)
        {
            return BuildXScaleLayout(model, context, direction);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateDisplayOptions GetTimeFormat(object model)
        {
            return BuildDateDisplayOptions(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetShowTime(object model)
        {
            return ((TrendChartScaleModel)model).ShowTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TrendChartTimeFormat GetTimeScaleFormat(object model)
        {
            return ((TrendChartScaleModel)model).TimeScaleFormat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetShowDate(object model)
        {
            return ((TrendChartScaleModel)model).ShowDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateFormatType GetDateFormat(object model)
        {
            return ((TrendChartScaleModel)model).DateFormat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateSeparator GetDateSeparator(object model)
        {
            return ((TrendChartScaleModel)model).DateSeparator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseSubScaleX(object model)
        {
            return ((TrendChartScaleModel)model).IsUseSubScaleX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsXShowGrid(object model)
        {
            return ((TrendChartScaleModel)model).IsXShowGrid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScaleXColor(object model)
        {
            return ((TrendChartScaleModel)model).ScaleXColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMainScaleBisectionX(object model)
        {
            return ((TrendChartScaleModel)model).MainScaleBisectionX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMainScaleLengthX(object model)
        {
            return ((TrendChartScaleModel)model).MainScaleLengthX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSubScaleBisectionX(object model)
        {
            return ((TrendChartScaleModel)model).SubScaleBitsectionX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSubScaleLengthX(object model)
        {
            return ((TrendChartScaleModel)model).SubScaleLengthX;
        }

        /// <summary>
        /// Returns the label width from CalculateTimeLabelLength, which the X layout stores in
        /// LabelDigits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetTimeFormatFlagsValue(object model)
        {
            return CalculateTimeLabelLength(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontInfoX(object model)
        {
            return ((TrendChartScaleModel)model).FontInfoX;
        }

        /// <summary>
        /// The converter's result is cast to FontItem, so it must return one for the given font
        /// info and context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontItem CreateFontObject(object fontInfo, object context)
        {
            return (FontItem)FontModelConverter.ToFontModel(fontInfo, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetXGridColor(object model)
        {
            return ((TrendChartScaleModel)model).XGridColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsScaleY(object model)
        {
            return ((TrendChartScaleModel)model).IsScaleY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TrendChartYScaleValueType GetYScaleValueType(object model)
        {
            return ((TrendChartScaleModel)model).YScaleValueType;
        }

        /// <summary>
        /// Read only for numeric Y axes, where its low 8 bits end up in the top byte of the
        /// settings flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChannelValue(object model)
        {
            return ((TrendChartScaleModel)model).ChannelValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DirectionalLayout GetYScaleLayout(object model, object context, TrendChartDirectionType direction)
        {
            return BuildYScaleLayout(model, context, direction);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMinimum(object model)
        {
            return ((TrendChartScaleModel)model).Minimum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceValueTag(object services)
        {
            return ((BuildServices)services).DeviceValueTag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceSecondaryField(object services)
        {
            return ((BuildServices)services).DeviceSecondaryField;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceXField(object services)
        {
            return ((BuildServices)services).DeviceXField;
        }

        /// <summary>
        /// Called twice per date-time Y axis, once for the minimum and once for the maximum, each
        /// time with DataType.Double.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDataItem(object value, DataType dataType, object valueTag, object deviceHandle, object secondaryField, object xField)
        {
            return InstructionFactory.CreateDataItem(value, dataType, valueTag, deviceHandle, secondaryField, xField);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMaximum(object model)
        {
            return ((TrendChartScaleModel)model).Maximum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseSubScaleY(object model)
        {
            return ((TrendChartScaleModel)model).IsUseSubScaleY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseFlagY(object model)
        {
            return ((TrendChartScaleModel)model).IsUseFlagY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsYShowGrid(object model)
        {
            return ((TrendChartScaleModel)model).IsYShowGrid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScaleYColor(object model)
        {
            return ((TrendChartScaleModel)model).ScaleYColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMainScaleBisectionY(object model)
        {
            return ((TrendChartScaleModel)model).MainScaleBisectionY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMainScaleLengthY(object model)
        {
            return ((TrendChartScaleModel)model).MainScaleLengthY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSubScaleBisectionY(object model)
        {
            return ((TrendChartScaleModel)model).SubScaleBitsectionY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSubScaleLengthY(object model)
        {
            return ((TrendChartScaleModel)model).SubScaleLengthY;
        }

        /// <summary>
        /// Read only when Y labels are enabled, and then stored as the Y layout's LabelDigits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetInteger(object model)
        {
            return ((TrendChartScaleModel)model).Interge;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDecimal(object model)
        {
            return ((TrendChartScaleModel)model).Decimal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontInfoY(object model)
        {
            return ((TrendChartScaleModel)model).FontInfoY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYGridColor(object model)
        {
            return ((TrendChartScaleModel)model).YGridColor;
        }
    }
}
