/*
 * Turns an XY chart's scale model into the render structures built here: one block for the
 * background and scale-area colors, and one axis record each for X and Y. The public entry points
 * take the scale model as the extension target and a build context. They reach the local device
 * through the context's service locator, and every color string is converted using that device's
 * color bit depth and reverse-color setting. BuildAxisData writes the mode bits and, in
 * current-value mode, min/max value bindings, then calls BuildScaleLayout for tick, label and grid
 * settings. Most other members are one-line casts or accessors over the model, context and device.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting;
using ServiceAccess;

namespace ChartScaleSupport
{
    /// <summary>
    /// Declared static so BuildScaleRender, CreateXAxisData and CreateYAxisData can be called as
    /// extension methods on the scale model object.
    /// </summary>
    static class ChartScaleBuilder
    {
        /// <summary>
        /// Returns null when the model enables neither background nor scale-area color, so callers
        /// must handle a missing render block. Otherwise it fills and flags only the colors that
        /// are enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ScaleRenderData BuildScaleRender(this object a, object b)
        {
            ScaleRenderData scaleRender;
            ILocalDevice localDevice;

            // Checked before the device is resolved, so a model with no colors never touches the
            // context's services.
            if (!HasBackgroundColor(a) && !HasScaleAreaColor(a))
            {
                return null;
            }
            // The device comes from the locator's TagStore, which ResolveLocalDevice casts to
            // IReadonlyDeviceService. Its color bits and reverse flag drive every color conversion
            // below.
            localDevice = (ILocalDevice)ResolveLocalDevice(GetChannelIdentity(GetServices(b)));
            scaleRender = new ScaleRenderData();
            if (HasBackgroundColor(a))
            {
                // Value 1 marks the background color as present; with both colors enabled, Flags
                // ends as 0x3.
                scaleRender.Flags |= 0x1U;
                // Start and end are converted from the same string, so this fill with mode 1 has
                // identical endpoints.
                scaleRender.BackgroundColor = new ColorSettings()
                {
                    FillMode = 1,
                    StartColor =
                        ToColorValue(GetBackgroundColor(a), GetColorBits(localDevice), GetReverseColor(localDevice)),
                    EndColor =
                        ToColorValue(GetBackgroundColor(a), GetColorBits(localDevice), GetReverseColor(localDevice)),
                };
            }
            if (HasScaleAreaColor(a))
            {
                // Value 2 marks the scale-area color; if only this color is enabled, Flags is 0x2.
                scaleRender.Flags |= 0x2U;
                scaleRender.ScaleAreaColor =
                new ColorSettings()
                {
                    FillMode = 1,
                    StartColor =
                        ToColorValue(GetScaleAreaColor(a), GetColorBits(localDevice), GetReverseColor(localDevice)),
                    EndColor =
                        ToColorValue(GetScaleAreaColor(a), GetColorBits(localDevice), GetReverseColor(localDevice)),
                };
            }
            return scaleRender;
        }

        /// <summary>
        /// Returns null when the model's X axis scale is off. Otherwise it builds from XAxisSetting
        /// with the axis flag true, which BuildScaleLayout uses to choose its orientation bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ChartAxisData CreateXAxisData(this object a, object b)
        {
            ChartAxisData axisData = null;
            if (UsesXAxisScale(a))
            {
                axisData = (ChartAxisData)CreateAxisSetting(GetXAxisSetting(a), true, b);
            }
            return axisData;
        }

        /// <summary>
        /// Mirror of CreateXAxisData for YAxisSetting, passing false as the axis flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ChartAxisData CreateYAxisData(this object a, object b)
        {
            ChartAxisData axisData = null;
            if (UsesYAxisScale(a))
            {
                axisData = (ChartAxisData)CreateAxisSetting(GetYAxisSetting(a), false, b);
            }
            return axisData;
        }

        /// <summary>
        /// a is one axis's ScaleSettingModel, b is true for the X axis, and c is the build context.
        /// Mode bits are written only when marks are used, but the min/max bindings depend on the
        /// mode alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ChartAxisData BuildAxisData(object a, bool b, object c)
        {
            ChartAxisData axisData;
            ValueSettingMode mode;

            axisData = new ChartAxisData();
            if (UsesMark(a))
            {
                mode = GetValueSettingMode(a);

                switch (mode)
                {
                    case ValueSettingMode.Channel:
                        // Channel mode: SetBits is given offset 0, length 3 and value 0, then
                        // offset 24, length 8 and the reference channel index.
                        BitHelper.SetBits(ref axisData.Flags, 0, 3, 0);
                        BitHelper.SetBits(ref axisData.Flags, 24, 8, GetReferenceChannelIndex(a));
                        break;
                    case ValueSettingMode.CurrentValue:
                        // Current-value mode writes 1 into the same 3-bit field and leaves the
                        // channel field untouched.
                        BitHelper.SetBits(ref axisData.Flags, 0, 3, 1);
                        break;
                    // Any other mode throws here, but only when marks are in use. With marks off,
                    // the mode is read again only at the CurrentValue check below.
                    default:
                        throw new InvalidOperationException((string)ConcatStrings("未知的类型:", GetValueSettingMode(a).ToString()));
                }
            }
            // The layout receives the same axis model, axis flag and context.
            axisData.Layout = (ScaleLayout)CreateScaleLayout(a, b, c);

            // Slot 0 of Values gets the minimum binding and slot 1 the maximum. Both are typed
            // Float64 and are given the locator's ScreenStore, TagStore, AddressLabelService and
            // ReportStore, in that order.
            if (GetValueSettingMode(a) == ValueSettingMode.CurrentValue)
            {
                ((object[])axisData.Values)[0] =
                    CreateValueBinding(GetCurrentMinimum(a), DataType.Float64,
                        GetChannelLabel(GetServices(c)), GetChannelIdentity(GetServices(c)),
                        GetChannelScale(GetServices(c)), GetChannelUnit(GetServices(c)));
                ((object[])axisData.Values)[1] =
                    CreateValueBinding(GetCurrentMaximum(a), DataType.Float64,
                        GetChannelLabel(GetServices(c)), GetChannelIdentity(GetServices(c)),
                        GetChannelScale(GetServices(c)), GetChannelUnit(GetServices(c)));
            }
            return axisData;
        }

        /// <summary>
        /// Builds the tick, label and grid layout for one axis. b selects the X axis, and c is the
        /// build context used to resolve the device and build the font.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ScaleLayout BuildScaleLayout(object a, bool b, object c)
        {
            ILocalDevice localDevice;
            ScaleLayout layout;

            // The device is resolved again for each axis rather than shared with BuildScaleRender.
            localDevice = (ILocalDevice)ResolveLocalDevice(GetChannelIdentity(GetServices(c)));
            layout = new ScaleLayout();
            // Bits 0 and 1 are set on every layout, whatever the model says.
            BitHelper.SetBitOn(ref layout.Flags, 0);
            BitHelper.SetBitOn(ref layout.Flags, 1);
            if (UsesSecScale(a))
            {
                BitHelper.SetBitOn(ref layout.Flags, 2);
            }
            // Bits 4 and 8 are set only for the Y axis (b false), and bit 11 only for the X axis.
            // Taking the indexes as bit positions, an X axis with mark and grid but no secondary
            // scale ends with bits 0, 1, 3, 5 and 11, that is 0x82B.
            BitHelper.SetBit(ref layout.Flags, 4, (uint)(b ? 0 : 1));
            if (UsesMark(a))
            {
                BitHelper.SetBitOn(ref layout.Flags, 3);
            }
            if (UsesGrid(a))
            {
                BitHelper.SetBitOn(ref layout.Flags, 5);
            }
            BitHelper.SetBit(ref layout.Flags, 8, (uint)(b ? 0 : 1));
            BitHelper.SetBit(ref layout.Flags, 11, (uint)(b ? 1 : 0));
            // The scale line always gets style 1 and width 1; only its color comes from the model.
            layout.ScaleLine = new CursorColorInfo
            {
                Color = ToColorValue(GetScaleColor(a), GetColorBits(localDevice), GetReverseColor(localDevice)),
                Style = 1,
                Width = 1,
            };
            // The model holds doubles, and the uint casts drop the fraction, so 5.7 main divisions
            // become 5.
            layout.MainScaleDivNumber = (uint)GetMainScaleDivNumber(a);
            layout.MainScaleLength = (uint)GetMainScaleLength(a);

            // Secondary-scale and label fields are zeroed when their feature is off, so the
            // model's values for them do not reach the layout.
            layout.SecScaleDivNumber = UsesSecScale(a) ? (uint)GetSecScaleDivNumber(a) : 0u;
            layout.SecScaleLength = UsesSecScale(a) ? (uint)GetSecScaleLength(a) : 0u;
            layout.IntegerDigits = UsesMark(a) ? (uint)GetIntegerDigits(a) : 0u;
            layout.DecimalDigits = UsesMark(a) ? (uint)GetDecimalDigits(a) : 0u;
            // Without marks, the font slot gets a new FileBrowserPartItem instead of one built by
            // FontFactory.
            layout.Font = UsesMark(a) ? CreateFont(GetFont(a), c) : new FileBrowserPartItem();

            // Both grid lines use the model's line color and width 1 and differ only in style: 1
            // for the first, 3 for the second. With the grid off, each slot holds a default
            // CursorColorInfo.
            CursorColorInfo firstGridLine;
            if (UsesGrid(a))
            {
                firstGridLine = new CursorColorInfo();
                firstGridLine.Color = ToColorValue(GetLineColor(a), GetColorBits(localDevice), GetReverseColor(localDevice));
                firstGridLine.Style = 1;
                firstGridLine.Width = 1;
            }
            else
            {
                firstGridLine = new CursorColorInfo();
            }
            ((object[])layout.GridLines)[0] = firstGridLine;

            // Second GridLines slot, built like the first except for style 3.
            CursorColorInfo secondGridLine;
            if (UsesGrid(a))
            {
                secondGridLine = new CursorColorInfo();
                secondGridLine.Color = ToColorValue(GetLineColor(a), GetColorBits(localDevice), GetReverseColor(localDevice));
                secondGridLine.Style = 3;
                secondGridLine.Width = 1;
            }
            else
            {
                secondGridLine = new CursorColorInfo();
            }
            ((object[])layout.GridLines)[1] = secondGridLine;
            return layout;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasBackgroundColor(object a)
        {
            // Gate for the background color block in BuildScaleRender.
            return ((XYChartScaleModel)a).IsBackgroundColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasScaleAreaColor(object a)
        {
            // Reads the model's IsScaleAeraColor flag, which gates the scale-area color block.
            return ((XYChartScaleModel)a).IsScaleAeraColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            // Takes the build context and returns its service locator, which the channel accessors
            // below read.
            return ((BuildContext)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChannelIdentity(object a)
        {
            // Returns the locator's TagStore. It is passed to ResolveLocalDevice and also as the
            // fourth argument of ValueBinder.Bind.
            return ((ServiceLocator)a).TagStore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object a)
        {
            // Casts its argument to IReadonlyDeviceService, so the object returned by
            // GetChannelIdentity must implement it.
            return ((IReadonlyDeviceService)a).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object a)
        {
            return ((XYChartScaleModel)a).BackgroundColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a)
        {
            // Bit depth that ColorHelper.ToColor receives for every conversion in this class.
            return ((ILocalDevice)a).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object a)
        {
            return ((ILocalDevice)a).ReverseColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object a, int b, bool c)
        {
            // Casts the color to string before conversion, so the model's color properties must
            // hold strings. b is the device's bit depth and c its reverse flag.
            return ColorHelper.ToColor((string)a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScaleAreaColor(object a)
        {
            return ((XYChartScaleModel)a).ScaleAeraColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesXAxisScale(object a)
        {
            // Gate for CreateXAxisData; when false, the X axis record is null.
            return ((XYChartScaleModel)a).UseXAxisScale;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetXAxisSetting(object a)
        {
            return ((XYChartScaleModel)a).XAxisSetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateAxisSetting(object a, bool b, object c)
        {
            // Forwards to BuildAxisData; the axis entry points cast its object result back to
            // ChartAxisData.
            return BuildAxisData(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesYAxisScale(object a)
        {
            // Gate for CreateYAxisData; when false, the Y axis record is null.
            return ((XYChartScaleModel)a).UseYAxisScale;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYAxisSetting(object a)
        {
            return ((XYChartScaleModel)a).YAxisSetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesMark(object a)
        {
            // Decides the mode bits, label digits, font and layout bit 3.
            return ((ScaleSettingModel)a).UseMark;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ValueSettingMode GetValueSettingMode(object a)
        {
            return ((ScaleSettingModel)a).ValueSettingMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetReferenceChannelIndex(object a)
        {
            // Written by BuildAxisData with length 8 at offset 24, and only in Channel mode.
            return ((ScaleSettingModel)a).ReferenceChannelIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            // Used only to build the exception message; both arguments are cast to string.
            return string.Concat((string)a, (string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateScaleLayout(object a, bool b, object c)
        {
            // Forwards to BuildScaleLayout; BuildAxisData casts the result to ScaleLayout.
            return BuildScaleLayout(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentMinimum(object a)
        {
            // Value bound into slot 0 of the axis Values in current-value mode.
            return ((ScaleSettingModel)a).CurrentMinimum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChannelLabel(object a)
        {
            // Returns the locator's ScreenStore, passed as the third argument of ValueBinder.Bind.
            return ((ServiceLocator)a).ScreenStore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChannelScale(object a)
        {
            // Returns the locator's AddressLabelService, passed as the fifth argument of
            // ValueBinder.Bind.
            return ((ServiceLocator)a).AddressLabelService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChannelUnit(object a)
        {
            // Returns the locator's ReportStore, passed as the sixth argument of ValueBinder.Bind.
            return ((ServiceLocator)a).ReportStore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateValueBinding(object a, DataType b, object c, object e, object f, object g)
        {
            // Passes all six arguments to ValueBinder.Bind in the order received.
            return ValueBinder.Bind(a, b, c, e, f, g);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentMaximum(object a)
        {
            // Value bound into slot 1 of the axis Values in current-value mode.
            return ((ScaleSettingModel)a).CurrentMaximum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesSecScale(object a)
        {
            // Gates layout bit 2 and the secondary division count and length.
            return ((ScaleSettingModel)a).UseSecScale;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesGrid(object a)
        {
            // Gates layout bit 5 and whether the grid lines get a color and style.
            return ((ScaleSettingModel)a).UseGrid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScaleColor(object a)
        {
            return ((ScaleSettingModel)a).ScaleColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetMainScaleDivNumber(object a)
        {
            // Returned as a double; BuildScaleLayout truncates it to uint.
            return ((ScaleSettingModel)a).MainScaleDivNumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetMainScaleLength(object a)
        {
            return ((ScaleSettingModel)a).MainScaleLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetSecScaleDivNumber(object a)
        {
            return ((ScaleSettingModel)a).SecScaleDivNumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetSecScaleLength(object a)
        {
            return ((ScaleSettingModel)a).SecScaleLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetIntegerDigits(object a)
        {
            // Reads the model's IntergerDigits property; the layout uses it only when marks are
            // on.
            return ((ScaleSettingModel)a).IntergerDigits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetDecimalDigits(object a)
        {
            return ((ScaleSettingModel)a).DecimalDigits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFont(object a)
        {
            return ((ScaleSettingModel)a).Font;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateFont(object a, object b)
        {
            // Passes the model's font and the build context to FontFactory.Create.
            return FontFactory.Create(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLineColor(object a)
        {
            // Color string shared by both grid lines.
            return ((ScaleSettingModel)a).LineColor;
        }
    }
}
