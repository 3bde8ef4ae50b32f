/*
 * Turns one trend-chart channel model into a DotRenderState that describes how its data points and
 * connecting line are drawn. CreateRenderState is the entry point. It skips unused channels and
 * looks up the local device through the host's services so colors can be converted. It then packs
 * dot-mark, line and projection options into the QjmWPKxhvB bit field through ApplyPointMark and
 * SetPointMarkFlags, and fills in the id, colors, pen and address bindings. The remaining helpers
 * each cast an object argument to a model, service or device type and read one property or forward
 * to one factory, so a wrong argument type surfaces as an InvalidCastException.
 */
using System;
using Models = FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.SceneDesign.ProjectInfo;
using FenviDor.Hmi.Models.Logic;
using FenviDor.Hmi.Library.DataRefreshManagement;
using FenviDor.Hmi.Library.ExternalResources;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Localization;
using FenviDor.GraphicsDesigner.Presentation.LineEditing;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Controls;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Tools;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components.Parts.Implementations;
using FenviDor.HMIWizard.Library;
using FenviDor.Hmi.Models.Components.Parts.AlarmWindow;
using FenviDor.Hmi.Models.Components.Parts.BitImagePart;
using FenviDor.Hmi.Models.Components.Parts.IndicatorLampPart;
using FenviDor.Hmi.Models.Components.Parts.LabelPart;
using FenviDor.Hmi.Models.Components.Parts.MapPart;
using FenviDor.Hmi.Models.Components.Parts.NumberDisplayPart;
using FenviDor.Hmi.Models.Components.Tools.ImageConvertTool;
using FenviDor.Hmi.Models.Components.Parts.PicturePart;
using FenviDor.Hmi.Models.Components.Parts.PicturePart21;
using FenviDor.Hmi.Models.Components.Parts.PicturePart30;
using FenviDor.Hmi.Models.Components.Parts.RichTextPart;
using FenviDor.Hmi.Models.Components.Parts.TextPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.UseRange;
using Csla;
using Torvoto.Obdetor.Commons;
using Model = FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel;
using FenviDor.Hmi.Models.Components.Parts.UserControl;

namespace TrendChartRendering
{
    /// <summary>
    /// Static helpers with no fields; all state lives in the DotRenderState being built and in the
    /// channel and host passed in, and services are re-read from the host on every call.
    /// </summary>
    internal static class TrendChartSeriesBuilder
    {
        /// <summary>
        /// Extension on object, so it shows up on any value, but channel must be a
        /// TrendChartChannelItemModel and host a ServiceHost whose Services is a BuildServices. It
        /// returns null for a channel whose IsUse is false, before any service or device is
        /// touched. alternateProjection only matters when the line is visible and X-axis projection
        /// is on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DotRenderState CreateRenderState(this object channel, object host, bool alternateProjection)
        {
            DotRenderState state; FenviDor.Hmi.Device.ILocalDevice device;
            // Unused channels get no render state, so callers must handle a null result.
            if(!IsChannelUsed(channel))
            {
                return null;
            }
            // The device supplies ColorBits and ReverseColor, which every ToColorValue call below
            // uses. It is found by casting the object from GetAddressSource to
            // IReadonlyDeviceService, so that member must implement it.
            device = (FenviDor.Hmi.Device.ILocalDevice)GetLocalDeviceObject(GetAddressSource(GetServices(host)));
            state = new DotRenderState();
            // Flags are written first, into a fresh state, by ORing onto whatever the constructor
            // left in QjmWPKxhvB; the statistics flag further down is added after them.
            ApplyPointMark(channel, state, alternateProjection);
            // Id is an int reinterpreted as uint, so an id of -1 would become 4294967295.
            state.EhvWIKeT8B = (uint)GetChannelId(channel);
            // Dot-mark color is converted only when marks are on, otherwise 0. The int then uint
            // casts keep the same 32 bits in the default unchecked context. The next two lines
            // fill slots 0 and 1 of P7kWDchOjT with bindings for the channel's Minimun and
            // Maximun, each typed by its own Variable's DataType. That field must already hold an
            // object array with at least two slots, or the cast or the index throws.
            state.MCUWGTlbk4 = (uint)(IsDotMarkEnabled(channel) ? (int)ToColorValue(GetDotMarkColor(channel), GetColorBits(device), IsReverseColor(device)) : 0);
            ((object[])state.P7kWDchOjT)[0] = CreateDataBinding(GetMinimumValue(channel), GetDataType(GetVariable(GetMinimumValue(channel))), GetReadAddress(GetServices(host)), GetAddressSource(GetServices(host)), GetWriteAddress(GetServices(host)), GetTertiaryAddress(GetServices(host)));
            ((object[])state.P7kWDchOjT)[1] = CreateDataBinding(GetMaximumValue(channel), GetDataType(GetVariable(GetMaximumValue(channel))), GetReadAddress(GetServices(host)), GetAddressSource(GetServices(host)), GetWriteAddress(GetServices(host)), GetTertiaryAddress(GetServices(host)));
            // Pen and line-color binding are set from the channel only when IsLine is true.
            if(IsLineVisible(channel))
            {
                // LineWidth is a double truncated to ushort, so 2.7 becomes 2; the line color goes
                // through the same device conversion as the dot-mark color.
                state.fykWwJRve9 = CreatePen(GetLineType(channel), (ushort)GetLineWidth(channel), ToColorValue(GetLineColor(channel), GetColorBits(device), IsReverseColor(device)));
                // With dynamic color on, the color is read from DynamicLineColorAddress through a
                // value binding; otherwise CreateConstantValue(0) fills the field.
                state.uM8WRwe10V = IsDynamicLineColorEnabled(channel) ? CreateValueBinding(GetDynamicLineColorAddress(channel), GetReadAddress(GetServices(host)), GetAddressSource(GetServices(host)), GetWriteAddress(GetServices(host)), GetTertiaryAddress(GetServices(host))) : CreateConstantValue(0);
            }
            else
            {
                // A hidden line still gets a DefaultPen rather than null; uM8WRwe10V is left
                // untouched on this path.
                state.fykWwJRve9 = new DefaultPen();
            }
            // Statistics adds a flag plus bindings for MinValueAddress and MaxValueAddress,
            // independent of IsLine and IsDotMark.
            if(IsStatisticsEnabled(channel))
            {
                // Applied through BitHelper.SetBitOn with index 6 after SetPointMarkFlags has run,
                // so the mark and line bits are already in the field at this point.
                Torvoto.BitHelper.SetBitOn(ref state.QjmWPKxhvB, 6);
                state.kEvWJZFnwo = CreateValueBinding(GetMinValueAddress(channel), GetReadAddress(GetServices(host)), GetAddressSource(GetServices(host)), GetWriteAddress(GetServices(host)), GetTertiaryAddress(GetServices(host)));
                state.XToWOinBDo = CreateValueBinding(GetMaxValueAddress(channel), GetReadAddress(GetServices(host)), GetAddressSource(GetServices(host)), GetWriteAddress(GetServices(host)), GetTertiaryAddress(GetServices(host)));
            }
            // Nothing else in this class keeps a reference to the returned state.
            return state;
        }

        /// <summary>
        /// Builds the QjmWPKxhvB flag word by ORing, so bits already present are kept. Layout used
        /// here: 1 for dot marks, a shape code in bits 8 to 11, mark size from bit 16 up, 2 for a
        /// visible line, 4 or 16 for X-axis projection, 32 for dynamic line color. Example: a
        /// Diamond mark of size 5 on a visible line without projection or dynamic color gives 1 |
        /// 256 | (5 &lt;&lt; 16) | 2 = 327939. state is typed object and cast on each use, so it
        /// must be a DotRenderState.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetPointMarkFlags(object channel, object state, bool alternateProjection)
        {
            FenviDor.GraphicsDesigner.Presentation.Shapes.PointType markType;
            // Shape and size bits are written only when marks are on; with marks off, bit 0, bits
            // 8 to 11 and bits 16 up are left as they were.
            if(IsDotMarkEnabled(channel))
            {
                ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 1u;
                markType = GetDotMarkType(channel);
                // Each shape maps to a code from 0 to 12 shifted left by 8, so HorizontalLine is 2
                // << 8 = 512 and RightDiagonalLine is 12 << 8 = 3072. Circle adds nothing, so its
                // code 0 reads the same as no shape bits. After the switch the size is shifted
                // left 16 and ORed, so size 3 adds 196608; a negative size would fill the upper
                // bits.
                switch(markType){
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.Circle:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 0u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.HorizontalLine:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 512u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.Diamond:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 256u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.LeftDiagonalLine:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 768u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.RoundedRectangle:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 1280u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.VerticalLine:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 1024u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.Oval:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 1536u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.RegularSquare:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 2304u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.Horizontal:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 2560u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.Vertical:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 2816u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.RightDiagonalLine:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 3072u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.Triangle:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 1792u;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PointType.OctagonalSquare:
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 2048u;
                    break;
                // Any PointType value not listed, including an undefined integer cast to the enum,
                // throws InvalidOperationException whose message is an "unknown mark point type"
                // text followed by the value's name. Bit 0 is already set in the field when this
                // happens.
                default:
                    throw new System.InvalidOperationException("未知的标记点类型" + GetDotMarkType(channel).ToString());
                }
                ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | (uint)(GetDotMarkSize(channel) << 16);
            }
            // Line flags are independent of dot marks; a channel can have either, both or neither.
            if(IsLineVisible(channel))
            {
                ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 2u;
                // Projection bits are only set for a visible line.
                if(IsXAxisProjectionEnabled(channel))
                {
                    // alternateProjection picks value 16 over value 4; this method never sets
                    // both.
                    if(alternateProjection)
                    {
                        ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 16u;
                    }
                    else
                    {
                        ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 4u;
                    }
                }
                // Value 32 mirrors the choice CreateRenderState makes between a dynamic color
                // binding and a constant 0.
                if(IsDynamicLineColorEnabled(channel))
                {
                    ((DotRenderState)state).QjmWPKxhvB = ((DotRenderState)state).QjmWPKxhvB | 32u;
                }
            }
        }

        /// <summary>
        /// Reads IsUse; CreateRenderState returns null when this is false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsChannelUsed(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).IsUse;
        }

        /// <summary>
        /// host must be a ServiceHost; its Services is returned unchanged and later cast to
        /// BuildServices by the getters below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object host)
        {
            return ((ServiceHost)host).Services;
        }

        /// <summary>
        /// Returns the Aw6UFXn5rc member, which is passed as the fourth-from-last argument of every
        /// binding call and is also cast to IReadonlyDeviceService for the device lookup.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressSource(object services)
        {
            return ((BuildServices)services).Aw6UFXn5rc;
        }

        /// <summary>
        /// Casts to IReadonlyDeviceService and returns GetLocalDevice's result as object;
        /// CreateRenderState casts it back to ILocalDevice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalDeviceObject(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        /// <summary>
        /// Plain forward to SetPointMarkFlags with the same argument order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyPointMark(object channel, object state, bool alternateProjection)
        {
            SetPointMarkFlags(channel, state, alternateProjection);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetChannelId(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).Id;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDotMarkEnabled(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).IsDotMark;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDotMarkColor(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).DotMarkColor;
        }

        /// <summary>
        /// Bit depth handed to ColorHelper.ToColor for every color in the render state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ColorBits;
        }

        /// <summary>
        /// Reverse-color setting handed to ColorHelper.ToColor alongside ColorBits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ReverseColor;
        }

        /// <summary>
        /// color must be a string or null because of the cast; the conversion itself is done by
        /// ColorHelper.ToColor with the device's bit depth and reverse setting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object color, int colorBits, bool reverseColor)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }

        /// <summary>
        /// Returns the Minimun model as spelled on the channel; GetVariable then treats it as a
        /// DataInfoBaseModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinimumValue(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).Minimun;
        }

        /// <summary>
        /// dataInfo must be a DataInfoBaseModel; its Variable goes to GetDataType, which expects an
        /// AddressModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariable(object dataInfo)
        {
            return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)dataInfo).Variable;
        }

        /// <summary>
        /// The data type chosen here sets the type of the min or max binding made by
        /// CreateDataBinding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).DataType;
        }

        /// <summary>
        /// One of four BuildServices members passed to each binding factory, always in the order
        /// read, source, write, tertiary.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetReadAddress(object services)
        {
            return ((BuildServices)services).YunUSBT4L6;
        }

        /// <summary>
        /// Third of the four service arguments in every binding call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWriteAddress(object services)
        {
            return ((BuildServices)services).d9fUihVc9o;
        }

        /// <summary>
        /// Last of the four service arguments in every binding call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTertiaryAddress(object services)
        {
            return ((BuildServices)services).rGZqbnLGYi;
        }

        /// <summary>
        /// Forwards all six arguments unchanged to AddressFactory.hOM6Lb2eax; CreateRenderState
        /// uses it only for the Minimun and Maximun bindings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDataBinding(object value, FenviDor.Hmi.DataType dataType, object readAddress, object addressSource, object writeAddress, object tertiaryAddress)
        {
            return AddressFactory.hOM6Lb2eax(value, dataType, readAddress, addressSource, writeAddress, tertiaryAddress);
        }

        /// <summary>
        /// Returns the Maximun model as spelled on the channel, used like the minimum for slot 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaximumValue(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).Maximun;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLineVisible(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).IsLine;
        }

        /// <summary>
        /// Dash style for the pen, read only when the line is visible.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType GetLineType(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).LineType;
        }

        /// <summary>
        /// Width is a double here and is truncated to ushort by the caller before CreatePen.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetLineWidth(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).LineWidth;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLineColor(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).LineColor;
        }

        /// <summary>
        /// Forwards to ColorConverter.uP8p0ELPC6; width arrives already truncated and color already
        /// converted for the device.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreatePen(FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType dashStyle, ushort width, uint color)
        {
            return ColorConverter.uP8p0ELPC6(dashStyle, width, color);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDynamicLineColorEnabled(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).UseDynamicLineColor;
        }

        /// <summary>
        /// Wraps a plain int through SubDirectoryResolver.wunMwewvRm; CreateRenderState calls it
        /// with 0 when a visible line has no dynamic color.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateConstantValue(int value)
        {
            return SubDirectoryResolver.wunMwewvRm(value);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDynamicLineColorAddress(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).DynamicLineColorAddress;
        }

        /// <summary>
        /// Forwards to BindingFactory.PMelgM4bNH; unlike CreateDataBinding it takes no data type,
        /// only the address and the four service arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateValueBinding(object address, object readAddress, object addressSource, object writeAddress, object tertiaryAddress)
        {
            return BindingFactory.PMelgM4bNH(address, readAddress, addressSource, writeAddress, tertiaryAddress);
        }

        /// <summary>
        /// Gates the statistics flag and the min and max value bindings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsStatisticsEnabled(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).UseStatistics;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinValueAddress(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).MinValueAddress;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaxValueAddress(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).MaxValueAddress;
        }

        /// <summary>
        /// Read once inside the switch and again when building the error message for an unknown
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.GraphicsDesigner.Presentation.Shapes.PointType GetDotMarkType(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).DotMarkType;
        }

        /// <summary>
        /// Both arguments must be strings or null; string concatenation treats null as empty, so
        /// null and "a" give "a".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return (string)first + (string)second;
        }

        /// <summary>
        /// SetPointMarkFlags shifts this int left 16 bits, so size 5 becomes 327680.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDotMarkSize(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).DotMarkSize;
        }

        /// <summary>
        /// Only consulted when IsLine is true; alternateProjection then picks between values 4 and
        /// 16.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsXAxisProjectionEnabled(object channel)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)channel).IsXAxisProjection;
        }
    }
}
