/*
 * Converts a data-block channel item model into the records a renderer consumes: a tagged pair of
 * bound references for sample count and start address, and a dot render state holding marker
 * flags, channel number, colors, a pen and a min/max series. Both public entry points take the
 * item and a host as plain objects and reach every model field and service through small
 * cast-and-read helpers, so passing anything other than a DataBlockChannelItemModel and a
 * ServiceHost fails at a cast. The four values read from the host's Services are passed together
 * to each binding call, and the second of them also supplies the local device whose color depth
 * and reverse-color setting drive every color conversion.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using ReferencePayloads;

namespace ChannelRendering
{
    static class ChannelItemRenderExtensions
    {
        /// <summary>
        /// Builds a payload with tag bit 0 set whose two references bind the item's sample count
        /// and start address against the same four host service values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TaggedReferencePayload CreateChannelPair(this object item, object host)
        {
            TaggedReferencePayload payload = new TaggedReferencePayload();
            // Bit 0 of Tag is the only tag bit this method touches; other bits keep whatever a new
            // payload starts with.
            BitHelper.SetBitOn(ref payload.Tag, 0);
            // Services is read again for each argument, so the host's current Services object is
            // used each time; both references get identical service arguments and differ only in
            // the bound value.
            payload.FirstReference = CreateRangeValue(GetSamplesCount(item), GetPrimaryValue(GetServices(host)), GetSecondaryValue(GetServices(host)), GetTertiaryValue(GetServices(host)), GetQuaternaryValue(GetServices(host)));
            payload.SecondReference = CreateRangeValue(GetStartAddress(item), GetPrimaryValue(GetServices(host)), GetSecondaryValue(GetServices(host)), GetTertiaryValue(GetServices(host)), GetQuaternaryValue(GetServices(host)));
            return payload;
        }
        
        /// <summary>
        /// Fills a DotRenderState for one channel: marker flags first, then channel number, dot
        /// color, line pen and the minimum/maximum series.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DotRenderState BuildLineRenderData(this object item, object host)
        {
            DotRenderState state = new DotRenderState();
            // The secondary service value is the device service; the local device is fetched once
            // and reused for both color conversions below.
            ILocalDevice device = (ILocalDevice) FetchLocalDevice(GetSecondaryValue(GetServices(host)));
            // Flag bits are written before the other fields; WriteDotFlags throws on an unknown
            // dot type, in which case no state is returned.
            ApplyDotPoint(item, state);
            // The channel number is an int reinterpreted as uint, so a negative value wraps, e.g.
            // -1 becomes 4294967295.
            state.EhvWIKeT8B = (uint) GetChannelNumber(item);
            // Without a dot mark the color field is 0 and the dot color string is not parsed at
            // all.
            state.MCUWGTlbk4 = (uint)(HasDotMark(item) ? (int)ParseColor(GetDotColor(item), GetColorBits(device), GetReverseColor(device)) : 0);
            // Line width is truncated to ushort before the pen is made, so 2.7 becomes 2; without
            // a line a DefaultPen is stored instead.
            state.fykWwJRve9 = (HasLine(item) ? CreatePen(GetLineDashStyle(item), (ushort) GetLineWidth(item), ParseColor(GetLineColor(item), GetColorBits(device), GetReverseColor(device))) : new DefaultPen());
            ((object[]) state.P7kWDchOjT)[0] = CreateSeriesValue(GetMinimum(item), GetDataType(item), GetPrimaryValue(GetServices(host)), GetSecondaryValue(GetServices(host)), GetTertiaryValue(GetServices(host)), GetQuaternaryValue(GetServices(host)));
            ((object[]) state.P7kWDchOjT)[1] = CreateSeriesValue(GetMaximum(item), GetDataType(item), GetPrimaryValue(GetServices(host)), GetSecondaryValue(GetServices(host)), GetTertiaryValue(GetServices(host)), GetQuaternaryValue(GetServices(host)));
            // Slots 0 and 1 of P7kWDchOjT, filled just above with the item's Minimum and Maximum
            // converted by its DataType, require that field to already hold an object array of at
            // least two elements.
            return state;
        }
        
        /// <summary>
        /// Sets bits in QjmWPKxhvB: bit 0 plus a dot type code and size when a dot mark is used,
        /// bit 1 when a line is used, and bit 2 when X projection is also on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void WriteDotFlags(object item, object state)
        {
            DotRenderState target = (DotRenderState) state;

            if (HasDotMark(item))
            {
                // Bit 0 marks that a dot is drawn; it is set before the type code is ORed in.
                BitHelper.SetBitOn(ref target.QjmWPKxhvB, 0);

                // Each case ORs a code into bits 8–11 (768 is 3 shifted left by 8, 1280 is 5
                // shifted left by 8); the codes are not in type order, e.g. type 1 gives 2, type 2
                // gives 1, type 11 gives 7, type 12 gives 8. Type 0 adds nothing. Because codes
                // are ORed, bits already set in that range stay set.
                switch ((int) GetDotType(item))
                {
                    case 0:
                        break;
                    case 1:
                        target.QjmWPKxhvB |= 512u;
                        break;
                    case 2:
                        target.QjmWPKxhvB |= 256u;
                        break;
                    case 3:
                        target.QjmWPKxhvB |= 768u;
                        break;
                    case 4:
                        target.QjmWPKxhvB |= 1280u;
                        break;
                    case 5:
                        target.QjmWPKxhvB |= 1024u;
                        break;
                    case 6:
                        target.QjmWPKxhvB |= 1536u;
                        break;
                    case 7:
                        target.QjmWPKxhvB |= 2304u;
                        break;
                    case 8:
                        target.QjmWPKxhvB |= 2560u;
                        break;
                    case 9:
                        target.QjmWPKxhvB |= 2816u;
                        break;
                    case 10:
                        target.QjmWPKxhvB |= 3072u;
                        break;
                    case 11:
                        target.QjmWPKxhvB |= 1792u;
                        break;
                    case 12:
                        target.QjmWPKxhvB |= 2048u;
                        break;
                    // Any PointType value outside 0–12 throws, with a message made of a fixed
                    // prefix followed by the enum's ToString of the value.
                    default:
                        throw new InvalidOperationException((string) ConcatText("未知的标记点类型", GetDotType(item).ToString()));
                }

                // The dot size, a double, is truncated to uint (4.9 becomes 4) and packed by
                // SetBits with 16 and 8 as its field arguments.
                BitHelper.SetBits(ref target.QjmWPKxhvB, 16, 8, (uint) GetDotSize(item));
            }

            // Line bits are independent of the dot bits, so an item can set both, either or
            // neither; with neither, the field is left unchanged.
            if (HasLine(item))
            {
                BitHelper.SetBitOn(ref target.QjmWPKxhvB, 1);

                // X projection is only recorded when a line is used; with IsUseLine false,
                // IsUseXProjection is ignored.
                if (HasXProjection(item))
                {
                    BitHelper.SetBitOn(ref target.QjmWPKxhvB, 2);
                }
            }
        }
        
        /// <summary>
        /// Reads SamplesCount; like every model getter here it casts to DataBlockChannelItemModel,
        /// so another type throws InvalidCastException and null throws NullReferenceException on
        /// property access.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSamplesCount(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).SamplesCount;
         }
        
        /// <summary>
        /// Reads Services from a ServiceHost; callers call this once per argument rather than
        /// keeping the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object host)
        {
            return ((ServiceHost) host).Services;
         }
        
        /// <summary>
        /// Each of the four service getters reads one field of BuildServices; the callers here pass
        /// the four together in this order to both binding factories.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryValue(object services)
        {
            return ((BuildServices) services).YunUSBT4L6;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryValue(object services)
        {
            return ((BuildServices) services).Aw6UFXn5rc;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTertiaryValue(object services)
        {
            return ((BuildServices) services).d9fUihVc9o;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQuaternaryValue(object services)
        {
            return ((BuildServices) services).rGZqbnLGYi;
         }
        
        /// <summary>
        /// Forwards a model value and the four service values to BindingFactory; used for both
        /// references of CreateChannelPair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateRangeValue(object value, object primary, object secondary, object tertiary, object quaternary)
        {
            return BindingFactory.PMelgM4bNH(value, primary, secondary, tertiary, quaternary);
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStartAddress(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).StartAddress;
         }
        
        /// <summary>
        /// Casts to IReadonlyDeviceService and asks it for the local device; BuildLineRenderData
        /// then casts the result to ILocalDevice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FetchLocalDevice(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService) deviceService).GetLocalDevice();
         }
        
        /// <summary>
        /// Delegates to WriteDotFlags, which writes into the state object passed in rather than
        /// returning a value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyDotPoint(object item, object state)
        {
            WriteDotFlags(item, state);
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChannelNumber(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).ChannelNumber;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasDotMark(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).IsUseDotMark;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDotColor(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).DotColor;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice) device).ColorBits;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice) device).ReverseColor;
         }
        
        /// <summary>
        /// Casts the color to string before conversion, so a non-string color throws; colorBits and
        /// reverseColor come from the local device.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ParseColor(object color, int colorBits, bool reverseColor)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((System.String) color, colorBits, reverseColor);
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasLine(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).IsUseLine;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DashStyleType GetLineDashStyle(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).LineDashStyle;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetLineWidth(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).LineWidth;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLineColor(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).LineColor;
         }
        
        /// <summary>
        /// Width arrives already truncated to ushort; the returned pen is stored as object in the
        /// render state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreatePen(DashStyleType dashStyle, ushort width, uint color)
        {
            return ColorConverter.uP8p0ELPC6(dashStyle, width, color);
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMinimum(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).Minimum;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetDataType(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).DataType;
         }
        
        /// <summary>
        /// Converts a model value according to dataType together with the four service values;
        /// called once for Minimum and once for Maximum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateSeriesValue(object value, DataType dataType, object primary, object secondary, object tertiary, object quaternary)
        {
            return PortValueResolver.NTMx0bIWdo(value, dataType, primary, secondary, tertiary, quaternary);
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMaximum(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).Maximum;
         }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static PointType GetDotType(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).DotType;
         }
        
        /// <summary>
        /// Builds the unknown-dot-type message; string.Concat treats a null argument as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatText(object first, object second)
        {
            return string.Concat((System.String) first, (System.String) second);
         }
        
        /// <summary>
        /// DotSize is a double; WriteDotFlags truncates it when packing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetDotSize(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).DotSize;
         }
        
        /// <summary>
        /// Read only inside the line branch of WriteDotFlags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasXProjection(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem.DataBlockChannelItemModel) model).IsUseXProjection;
         }
    }
}
