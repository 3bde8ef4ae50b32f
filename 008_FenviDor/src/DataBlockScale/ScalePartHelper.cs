/*
 * Turns a data-block scale model into render structures for three parts: the background and scale
 * area, the X axis and the Y axis. Device color settings and build services come from a build
 * context. Each of the three public builders returns null when the model disables its part.
 * Otherwise it fills flag words by OR-ing bits and calling BitHelper, and converts each color
 * string through ColorHelper using the local device's color bit depth and reverse-color setting.
 * The axis builders delegate their layout to private creators whose per-direction bit tables
 * differ between X and Y.
 */
using Torvoto;
using Unity;
using System;
using Torvoto.Presentation;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FontConversion;

namespace DataBlockScale
{
    /// <summary>
    /// All members cast their object parameters to concrete types. A model that is not a
    /// DataBlockScaleModel, or a context that is not an Options.BuildContext, throws
    /// InvalidCastException at the first accessor that reads it. The public builders are extension
    /// methods on object, so they appear on every object wherever this namespace is imported.
    /// </summary>
    static class ScalePartHelper
    {
        /// <summary>
        /// Returns null when neither the background color nor the scale-area color is enabled.
        /// Otherwise returns a ScaleRenderSet whose Flags records which of the two color sets were
        /// filled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ScaleRenderSet BuildScaleArea(this object model, object context)
        {
            ScaleRenderSet result = null;
            // The local device is resolved before the enabled check, so the context must carry
            // valid services even when the method ends up returning null.
            var device = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(context)));
            if (!HasBackgroundColor(model) && !HasScaleAreaColor(model))
            {
                return result;
            }

            result = new ScaleRenderSet();
            if (HasBackgroundColor(model))
            {
                // Background adds 1 and scale area adds 2 to Flags by OR, so with both enabled the
                // two bits together give 3 on top of whatever the new ScaleRenderSet starts with.
                result.Flags |= 1u;
                // Primary and secondary colors are converted from the same model color with the
                // same device settings, so both hold the same value; Kind is fixed at 1.
                result.BackgroundColors = new BorderColors()
                {
                    Kind = 1u,
                    PrimaryColor = ToColorValue(GetBackgroundColor(model), GetColorBits(device), GetReverseColor(device)),
                    SecondaryColor = ToColorValue(GetBackgroundColor(model), GetColorBits(device), GetReverseColor(device))
                };
            }

            if (HasScaleAreaColor(model))
            {
                result.Flags |= 2u;
                // Mirrors the background block with the scale-area color, again giving equal
                // primary and secondary values.
                result.ScaleAreaColors = new BorderColors()
                {
                    Kind = 1u,
                    PrimaryColor = ToColorValue(GetScaleAreaColor(model), GetColorBits(device), GetReverseColor(device)),
                    SecondaryColor = ToColorValue(GetScaleAreaColor(model), GetColorBits(device), GetReverseColor(device))
                };
            }

            return result;
        }

        /// <summary>
        /// Returns null when the X scale is disabled, without resolving the device or looking at
        /// the direction. Otherwise the layout is built through GetXAxisFlags, which throws for an
        /// undefined direction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XScaleSettings BuildXAxisData(this object model, object context, FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType direction)
        {
            XScaleSettings result = null;
            if (HasXAxisScale(model))
            {
                result = new XScaleSettings();
                // GetXAxisFlags returns object, so the cast back to DirectionalLayout is needed;
                // the value is the layout built by CreateXAxisFlags.
                result.Layout = (DirectionalLayout)GetXAxisFlags(model, context, direction);
            }

            return result;
        }

        /// <summary>
        /// Builds the X axis layout in order: feature bits in Flags, two direction bits, the axis
        /// line, tick counts and lengths, label settings and two grid-line styles. Every color goes
        /// through ToColorValue with the local device's bit depth and reverse-color flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DirectionalLayout CreateXAxisFlags(this object model, object context, FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType direction)
        {
            var device = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(context)));
            var layout = new DirectionalLayout();
            // Bits 0 and 1 are set unconditionally, the same as in the Y axis layout.
            BitHelper.SetBitOn(ref layout.Flags, 0);
            BitHelper.SetBitOn(ref layout.Flags, 1);
            // Optional features are OR-ed in as 4 for sub-scale, 8 for marks and 32 for grid; for
            // example, sub-scale plus grid without marks adds 4 | 32 = 36.
            if (HasXAxisSubScale(model))
            {
                layout.Flags |= 4u;
            }

            if (HasXMark(model))
            {
                layout.Flags |= 8u;
            }

            if (ShowsXGrid(model))
            {
                layout.Flags |= 32u;
            }

            // Direction is encoded in bits 8 and 11. For X, left-to-right gives 0 and 1,
            // right-to-left 0 and 0, top-to-bottom 1 and 0, bottom-to-top 1 and 1. The Y table
            // differs, so the two switches are not interchangeable.
            switch (direction)
            {
                case DataBlockDirectionType.LeftToRight:
                    BitHelper.SetBit(ref layout.Flags, 8, 0u);
                    BitHelper.SetBit(ref layout.Flags, 11, 1u);
                    break;
                case DataBlockDirectionType.RightToLeft:
                    BitHelper.SetBit(ref layout.Flags, 8, 0u);
                    BitHelper.SetBit(ref layout.Flags, 11, 0u);
                    break;
                case DataBlockDirectionType.TopToBottom:
                    BitHelper.SetBit(ref layout.Flags, 8, 1u);
                    BitHelper.SetBit(ref layout.Flags, 11, 0u);
                    break;
                case DataBlockDirectionType.BottomToTop:
                    BitHelper.SetBit(ref layout.Flags, 8, 1u);
                    BitHelper.SetBit(ref layout.Flags, 11, 1u);
                    break;
                // Any value outside the four cases, such as an integer cast to the enum, throws
                // InvalidOperationException. Its message ends with the direction's ToString text,
                // which for an undefined value is its number.
                default:
                    throw new InvalidOperationException((string)ConcatText("方向未定义:", direction.ToString()));
            }

            // The axis line uses the model's X axis color with line type 1 and width 1.
            layout.AxisLine = new ChannelPointData()
            {
                Color = ToColorValue(GetXAxisColor(model), GetColorBits(device), GetReverseColor(device)),
                LineType = 1,
                Width = 1
            };
            // The model's int values are cast to uint; in C#'s default unchecked context a
            // negative value such as -1 becomes 4294967295.
            layout.MainScaleBisection = (uint)GetXMainScaleBisection(model);
            layout.MainScaleLength = (uint)GetXMainScaleLength(model);
            // Sub-scale bisection and length are set to 0 when the sub-scale is off, so the
            // model's values for them reach the layout only when the sub-scale is enabled.
            layout.SubScaleBisection = (uint)(HasXAxisSubScale(model) ? GetXSubScaleBisection(model) : 0);
            layout.SubScaleLength = (uint)(HasXAxisSubScale(model) ? GetXSubScaleLength(model) : 0);
            // With marks on, IntegerDigits is fixed at 10 rather than read from the model, unlike
            // the Y axis; DecimalDigits is not assigned for X.
            layout.IntegerDigits = (uint)(HasXMark(model) ? 10 : 0);
            // Without marks, an empty FontItem is stored instead of converting the model's X font
            // info.
            layout.Font = HasXMark(model) ? (FontItem)ResolveFont(GetXFontInfo(model), context) : new FontItem();
            // Both grid-line slots get the X grid color with width 1: slot 0 uses line type 1 and
            // slot 1 uses line type 3. When the grid is off, both slots get default
            // ChannelPointData values.
            layout.GridLines[0] = ShowsXGrid(model)
                ? new ChannelPointData()
                {
                    Color = ToColorValue(GetXGridColor(model), GetColorBits(device), GetReverseColor(device)),
                    LineType = 1,
                    Width = 1
                }
                : new ChannelPointData();
            // Differs from slot 0 only in line type 3.
            layout.GridLines[1] = ShowsXGrid(model)
                ? new ChannelPointData()
                {
                    Color = ToColorValue(GetXGridColor(model), GetColorBits(device), GetReverseColor(device)),
                    LineType = 3,
                    Width = 1
                }
                : new ChannelPointData();
            return layout;
        }

        /// <summary>
        /// Returns null when the Y scale is disabled. Otherwise the min/max type decides bit 0 of
        /// Flags and whether range values are filled. An unknown type throws before the layout is
        /// built.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static YScaleSettings BuildYAxisData(this object model, object context, FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType direction)
        {
            YScaleSettings result = null;
            if (!HasYAxisScale(model))
            {
                return result;
            }

            result = new YScaleSettings();
            var minMaxType = GetMinMaxType(model);
            // Auto clears bit 0 and passes the channel id to SetBits with 24 and 8 as its position
            // arguments. Manual sets bit 0 and later fills RangeValues from the model's minimum
            // and maximum.
            if (minMaxType == DataBlockScaleMinMaxType.Auto)
            {
                BitHelper.SetBitOff(ref result.Flags, 0);
                // The int channel id is cast to uint before it is packed, so a negative id becomes
                // a large unsigned value.
                BitHelper.SetBits(ref result.Flags, 24, 8, (uint)GetChannelId(model));
            }
            else if (minMaxType == DataBlockScaleMinMaxType.Manual)
            {
                BitHelper.SetBitOn(ref result.Flags, 0);
            }
            else
            {
                // The message appends the min/max type's ToString text.
                throw new InvalidOperationException((string)ConcatText("Y轴刻度类型异常", GetMinMaxType(model).ToString()));
            }

            // The layout is built after the flags, so a bad min/max type fails first and a bad
            // direction then throws from CreateYAxisFlags.
            result.Layout = (DirectionalLayout)GetYAxisFlags(model, context, direction);
            // The type is read from the model again; for an unchanged model this matches the
            // earlier branch, so only Manual fills the range. In Auto, the RangeValues slots keep
            // whatever the new YScaleSettings gives them.
            if (GetMinMaxType(model) == DataBlockScaleMinMaxType.Manual)
            {
                // Slot 0 holds the minimum and slot 1 the maximum. Each value is passed to
                // InstructionFactory.CreateAddress together with the data type of its own
                // variable's address and with the address code, device service, offset and length
                // from the build services. GetVariable and GetDataType cast, so Minimum must be a
                // NumberModel whose Variable is an AddressModel.
                result.RangeValues[0] = CreateAddressValue(GetMinimum(model), GetDataType(GetVariable(GetMinimum(model))), GetAddressCode(GetServices(context)), GetDeviceHandle(GetServices(context)), GetAddressOffset(GetServices(context)), GetAddressLength(GetServices(context)));
                // Same as slot 0, using the maximum and the data type of its own variable.
                result.RangeValues[1] = CreateAddressValue(GetMaximum(model), GetDataType(GetVariable(GetMaximum(model))), GetAddressCode(GetServices(context)), GetDeviceHandle(GetServices(context)), GetAddressOffset(GetServices(context)), GetAddressLength(GetServices(context)));
            }

            return result;
        }

        /// <summary>
        /// Builds the Y axis layout the same way as CreateXAxisFlags, with three differences: bit 4
        /// is set for left-to-right, the direction bits follow their own table, and the mark digits
        /// come from the model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DirectionalLayout CreateYAxisFlags(this object model, object context, FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType direction)
        {
            var device = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(context)));
            var layout = new DirectionalLayout();
            BitHelper.SetBitOn(ref layout.Flags, 0);
            BitHelper.SetBitOn(ref layout.Flags, 1);
            if (HasYAxisSubScale(model))
            {
                layout.Flags |= 4u;
            }

            if (HasYMark(model))
            {
                layout.Flags |= 8u;
            }

            // Only left-to-right sets bit 4; other directions leave it as the new layout has it.
            if (direction == DataBlockDirectionType.LeftToRight)
            {
                BitHelper.SetBitOn(ref layout.Flags, 4);
            }

            if (ShowsYGrid(model))
            {
                layout.Flags |= 32u;
            }

            // For Y, left-to-right gives bits 8 and 11 as 1 and 0, right-to-left 1 and 1,
            // top-to-bottom 0 and 0, bottom-to-top 0 and 1. Compared with X, bit 8 is inverted in
            // every direction, and bit 11 is inverted only for the two horizontal directions.
            switch (direction)
            {
                case DataBlockDirectionType.LeftToRight:
                    BitHelper.SetBit(ref layout.Flags, 8, 1u);
                    BitHelper.SetBit(ref layout.Flags, 11, 0u);
                    break;
                case DataBlockDirectionType.RightToLeft:
                    BitHelper.SetBit(ref layout.Flags, 8, 1u);
                    BitHelper.SetBit(ref layout.Flags, 11, 1u);
                    break;
                case DataBlockDirectionType.TopToBottom:
                    BitHelper.SetBit(ref layout.Flags, 8, 0u);
                    BitHelper.SetBit(ref layout.Flags, 11, 0u);
                    break;
                case DataBlockDirectionType.BottomToTop:
                    BitHelper.SetBit(ref layout.Flags, 8, 0u);
                    BitHelper.SetBit(ref layout.Flags, 11, 1u);
                    break;
                default:
                    // Throws the same undefined-direction exception as the X axis.
                    throw new InvalidOperationException((string)ConcatText("方向未定义:", direction.ToString()));
            }

            // The axis line uses the model's Y axis color with line type 1 and width 1.
            layout.AxisLine = new ChannelPointData()
            {
                Color = ToColorValue(GetYAxisColor(model), GetColorBits(device), GetReverseColor(device)),
                LineType = 1,
                Width = 1
            };
            // Main tick values are copied unconditionally; negative ints wrap when cast to uint.
            layout.MainScaleBisection = (uint)GetYMainScaleBisection(model);
            layout.MainScaleLength = (uint)GetYMainScaleLength(model);
            layout.SubScaleBisection = (uint)(HasYAxisSubScale(model) ? GetYSubScaleBisection(model) : 0);
            layout.SubScaleLength = (uint)(HasYAxisSubScale(model) ? GetYSubScaleLength(model) : 0);
            // Integer and decimal digits come from YInteger and YDecimal when marks are on and are
            // 0 when marks are off; negative model values wrap when cast to uint.
            layout.IntegerDigits = (uint)(HasYMark(model) ? GetYIntegerDigits(model) : 0);
            layout.DecimalDigits = (uint)(HasYMark(model) ? GetYDecimalDigits(model) : 0);
            // Without marks an empty FontItem is stored; with marks the Y font info is converted
            // with the build context.
            layout.Font = HasYMark(model) ? (FontItem)ResolveFont(GetYFontInfo(model), context) : new FontItem();
            // The grid slots follow the X pattern with the Y grid color: line type 1 in slot 0,
            // line type 3 in slot 1, and defaults when the grid is off.
            layout.GridLines[0] = ShowsYGrid(model)
                ? new ChannelPointData()
                {
                    Color = ToColorValue(GetYGridColor(model), GetColorBits(device), GetReverseColor(device)),
                    LineType = 1,
                    Width = 1
                }
                : new ChannelPointData();
            layout.GridLines[1] = ShowsYGrid(model)
                ? new ChannelPointData()
                {
                    Color = ToColorValue(GetYGridColor(model), GetColorBits(device), GetReverseColor(device)),
                    LineType = 3,
                    Width = 1
                }
                : new ChannelPointData();
            return layout;
        }

        /// <summary>
        /// Start of the chain used by every device and address lookup: GetServices reads Services
        /// from the build context, GetDeviceHandle reads DeviceService from it, and
        /// ResolveLocalDevice asks that service for the local device.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((Options.BuildContext)context).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceHandle(object services)
        {
            return ((BuildServices)services).DeviceService;
        }

        /// <summary>
        /// Casts to IReadonlyDeviceService and calls GetLocalDevice; the result is not kept here,
        /// so each builder or layout call asks for it again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        /// <summary>
        /// Model accessors like this one cast to DataBlockScaleModel and return one property
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasBackgroundColor(object model)
        {
            return ((DataBlockScaleModel)model).IsBackgroundColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasScaleAreaColor(object model)
        {
            return ((DataBlockScaleModel)model).IsScaleAeraColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object model)
        {
            return ((DataBlockScaleModel)model).BackgroundColor;
        }

        /// <summary>
        /// ColorBits and ReverseColor are read for each conversion and passed on to
        /// ColorHelper.ToColor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ColorBits;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ReverseColor;
        }

        /// <summary>
        /// Casts the color to string before conversion, so the model's color properties must hold
        /// strings or null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object color, int colorBits, bool reverseColor)
        {
            return ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleAreaColor(object model)
        {
            return ((DataBlockScaleModel)model).ScaleAeraColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasXAxisScale(object model)
        {
            return ((DataBlockScaleModel)model).IsXAxisScale;
        }

        /// <summary>
        /// Returns object, so callers cast the result; BuildXAxisData reaches CreateXAxisFlags only
        /// through here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetXAxisFlags(object model, object context, FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType direction)
        {
            return CreateXAxisFlags(model, context, direction);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasXAxisSubScale(object model)
        {
            return ((DataBlockScaleModel)model).IsXAxisSubScale;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasXMark(object model)
        {
            return ((DataBlockScaleModel)model).IsXMark;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ShowsXGrid(object model)
        {
            return ((DataBlockScaleModel)model).IsXShowGird;
        }

        /// <summary>
        /// Joins two strings for exception messages; both arguments are cast to string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatText(object first, object second)
        {
            return (string)first + (string)second;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetXAxisColor(object model)
        {
            return ((DataBlockScaleModel)model).XAxisColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetXMainScaleBisection(object model)
        {
            return ((DataBlockScaleModel)model).XMainScaleBisection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetXMainScaleLength(object model)
        {
            return ((DataBlockScaleModel)model).XMainScaleLength;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetXSubScaleBisection(object model)
        {
            return ((DataBlockScaleModel)model).XSubScaleBisection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetXSubScaleLength(object model)
        {
            return ((DataBlockScaleModel)model).XSubScaleLength;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetXFontInfo(object model)
        {
            return ((DataBlockScaleModel)model).XFontInfo;
        }

        /// <summary>
        /// Passes both the font info and the build context to FontModelConverter.ToFontModel;
        /// callers cast the result to FontItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveFont(object fontInfo, object context)
        {
            return FontModelConverter.ToFontModel(fontInfo, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetXGridColor(object model)
        {
            return ((DataBlockScaleModel)model).XGridColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasYAxisScale(object model)
        {
            return ((DataBlockScaleModel)model).IsYAxisScale;
        }

        /// <summary>
        /// Returns the enum that BuildYAxisData branches on: Auto, Manual, or any other value,
        /// which throws there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockScaleMinMaxType GetMinMaxType(object model)
        {
            return ((DataBlockScaleModel)model).MinMaxType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetChannelId(object model)
        {
            return ((DataBlockScaleModel)model).ChannelId;
        }

        /// <summary>
        /// Y counterpart of GetXAxisFlags, returning the layout from CreateYAxisFlags as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetYAxisFlags(object model, object context, FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType direction)
        {
            return CreateYAxisFlags(model, context, direction);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinimum(object model)
        {
            return ((DataBlockScaleModel)model).Minimum;
        }

        /// <summary>
        /// Expects a NumberModel and returns its Variable, which GetDataType then casts to
        /// AddressModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariable(object number)
        {
            return ((FenviDor.Hmi.Models.Number.NumberModel)number).Variable;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).DataType;
        }

        /// <summary>
        /// The address code, offset and length come from the build services rather than the model,
        /// so both range values share them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressCode(object services)
        {
            return ((BuildServices)services).AddressCode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressOffset(object services)
        {
            return ((BuildServices)services).AddressOffset;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressLength(object services)
        {
            return ((BuildServices)services).AddressLength;
        }

        /// <summary>
        /// Forwards all six arguments to InstructionFactory.CreateAddress; the deviceService
        /// argument receives the build services' DeviceService, not the resolved local device.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateAddressValue(object value, FenviDor.Hmi.DataType dataType, object code, object deviceService, object offset, object length)
        {
            return InstructionFactory.CreateAddress(value, dataType, code, deviceService, offset, length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaximum(object model)
        {
            return ((DataBlockScaleModel)model).Maximum;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasYAxisSubScale(object model)
        {
            return ((DataBlockScaleModel)model).IsYAxisSubScale;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasYMark(object model)
        {
            return ((DataBlockScaleModel)model).IsYMark;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ShowsYGrid(object model)
        {
            return ((DataBlockScaleModel)model).IsYShowGird;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetYAxisColor(object model)
        {
            return ((DataBlockScaleModel)model).YAxisColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetYMainScaleBisection(object model)
        {
            return ((DataBlockScaleModel)model).YMainScaleBisection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetYMainScaleLength(object model)
        {
            return ((DataBlockScaleModel)model).YMainScaleLength;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetYSubScaleBisection(object model)
        {
            return ((DataBlockScaleModel)model).YSubScaleBisection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetYSubScaleLength(object model)
        {
            return ((DataBlockScaleModel)model).YSubScaleLength;
        }

        /// <summary>
        /// YInteger and YDecimal supply the Y mark's digit counts; the X axis has no matching
        /// accessors and uses a fixed integer count instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetYIntegerDigits(object model)
        {
            return ((DataBlockScaleModel)model).YInteger;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetYDecimalDigits(object model)
        {
            return ((DataBlockScaleModel)model).YDecimal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetYFontInfo(object model)
        {
            return ((DataBlockScaleModel)model).YFontInfo;
        }

        /// <summary>
        /// Read twice in CreateYAxisFlags, once per grid-line slot, and converted each time with
        /// the device's color settings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetYGridColor(object model)
        {
            return ((DataBlockScaleModel)model).YGridColor;
        }
    }
}
