/*
 * Converts one trend chart channel model into the ChannelDrawData the chart draws from, or into
 * null when the channel is not in use. ToChannelDrawData first reads the local device's color
 * depth and reverse-color setting. It then packs the mark and line options into a flag word,
 * converts the mark and line colors and builds a pen. Last, it fills the first two binding slots
 * with data bindings for the channel's minimum and maximum. The remaining methods are
 * cast-and-read accessors or one-line wrappers, so a channel of the wrong model type or a context
 * that is not a ServiceContext throws an invalid cast.
 */
using ConfigModels;
using System;
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Presentation;
using FenviDor.Hmi;

namespace TrendChartHelpers {
   internal static class TrendChartHelper {
      /// <summary>
      /// Each call with a channel in use yields a new ChannelDrawData. useSecondaryProjection only
      /// changes which projection bit is set, and it has no effect unless the channel is a line
      /// channel with X-axis projection on.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static ChannelDrawData ToChannelDrawData(this object channel, object context, bool useSecondaryProjection) {
         if (!IsChannelInUse(channel)) {
            return null;
         }

         // The device is read once, and its ColorBits and ReverseColor are reused for both the
         // mark color and the line color.
         var device = (FenviDor.Hmi.Device.ILocalDevice)QueryLocalDevice(GetDeviceLookup(GetServiceProvider(context)));
         var data = new ChannelDrawData();
         ApplyChannelStyle(channel, data, useSecondaryProjection);

         data.Id = (uint)GetChannelId(channel);
         // MarkColor is 0 when dot marks are off. Otherwise the mark color string is converted for
         // the device's color depth and reverse setting.
         data.MarkColor = (uint)(IsDotMarkEnabled(channel) ? (int)ToColorValue(GetDotMarkColor(channel), GetColorBits(device), IsReverseColor(device)) : 0);
         // Non-line channels get a DefaultLineStyle whatever their line settings. For line
         // channels the double width is cast to ushort, which drops any fraction, so a width of
         // 2.7 becomes 2.
         data.Pen = IsLineChannel(channel) ? CreateDashStyle(GetLineType(channel), (ushort)GetLineWidth(channel), ToColorValue(GetLineColor(channel), GetColorBits(device), IsReverseColor(device))) : new DefaultLineStyle();

         ((object[])data.Bindings)[0] = CreateDataBinding(GetMinimum(channel), GetDataType(GetVariable(GetMinimum(channel))), GetAddressSource(GetServiceProvider(context)), GetDeviceLookup(GetServiceProvider(context)), GetFormatSource(GetServiceProvider(context)), GetUnitSource(GetServiceProvider(context)));
         ((object[])data.Bindings)[1] = CreateDataBinding(GetMaximum(channel), GetDataType(GetVariable(GetMaximum(channel))), GetAddressSource(GetServiceProvider(context)), GetDeviceLookup(GetServiceProvider(context)), GetFormatSource(GetServiceProvider(context)), GetUnitSource(GetServiceProvider(context)));

         return data;
      }

      /// <summary>
      /// Builds StyleFlags with bitwise OR only, so bits already set on drawData are kept and none
      /// is cleared. Bit 0 means dot marks on, bits 8 to 10 hold the shape code, bits 16 and up
      /// hold the mark size, bit 1 means a line channel, and bit 2 or bit 4 records the projection
      /// choice. For example, a circle of size 3 on a projected line channel without secondary
      /// projection gives 1 | 256 | 196608 | 2 | 4 = 196871.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private static void ApplyStyleFlags(object channel, object drawData, bool useSecondaryProjection) {
         var data = (ChannelDrawData)drawData;

         if (IsDotMarkEnabled(channel)) {
            data.StyleFlags = data.StyleFlags | 1u;

            switch (GetDotMarkType(channel)) {
               // None still leaves bit 0 set, so marks count as enabled but carry no shape bits.
               case PointType.None:
                  data.StyleFlags = data.StyleFlags | 0u;
                  break;
               case PointType.Dot:
                  data.StyleFlags = data.StyleFlags | 512u;
                  break;
               case PointType.Circle:
                  data.StyleFlags = data.StyleFlags | 256u;
                  break;
               case PointType.Tri:
                  data.StyleFlags = data.StyleFlags | 768u;
                  break;
               case PointType.UpperTri:
                  data.StyleFlags = data.StyleFlags | 1280u;
                  break;
               case PointType.InvertedTri:
                  data.StyleFlags = data.StyleFlags | 1024u;
                  break;
               case PointType.Cross:
                  data.StyleFlags = data.StyleFlags | 1536u;
                  break;
               default:
                  // Any other PointType throws, with the fixed message text followed by the value.
                  throw new InvalidOperationException((string)ConcatText("未知的标记点类型", GetDotMarkType(channel)));
            }

            // The size is shifted as an int and then cast, placing it from bit 16 upward; a size
            // of 3 adds 196608.
            data.StyleFlags = data.StyleFlags | (uint)(GetDotMarkSize(channel) << 16);
         }

         // Projection bits are reached only for line channels, so a mark-only channel never gets
         // bit 2 or bit 4, even when IsXAxisProjection is true.
         if (!IsLineChannel(channel)) {
            return;
         }

         data.StyleFlags = data.StyleFlags | 2u;

         if (!IsXAxisProjected(channel)) {
            return;
         }

         // Exactly one projection bit is set: 16 for the secondary projection and 4 otherwise.
         if (useSecondaryProjection) {
            data.StyleFlags = data.StyleFlags | 16u;
         } else {
            data.StyleFlags = data.StyleFlags | 4u;
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsChannelInUse(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).IsUse;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetServiceProvider(object value) {
         return ((ServiceContext)value).Services;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetDeviceLookup(object value) {
         return ((ServiceContainer)value).DeviceLookup;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object QueryLocalDevice(object value) {
         return ((FenviDor.Hmi.Device.IReadonlyDeviceService)value).GetLocalDevice();
      }

      /// <summary>
      /// Forwards unchanged to the private ApplyStyleFlags, so the flag logic can be reached from
      /// inside the assembly.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ApplyChannelStyle(object channel, object drawData, bool useSecondaryProjection) {
         ApplyStyleFlags(channel, drawData, useSecondaryProjection);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetChannelId(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).Id;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsDotMarkEnabled(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).IsDotMark;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetDotMarkColor(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).DotMarkColor;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetColorBits(object value) {
         return ((FenviDor.Hmi.Device.ILocalDevice)value).ColorBits;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsReverseColor(object value) {
         return ((FenviDor.Hmi.Device.ILocalDevice)value).ReverseColor;
      }

      /// <summary>
      /// The color must be a string. ColorHelper.ToColor turns it into the uint that is stored as
      /// MarkColor or passed to the pen.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static uint ToColorValue(object color, int colorBits, bool reverseColor) {
         return ColorHelper.ToColor((string)color, colorBits, reverseColor);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsLineChannel(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).IsLine;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType GetLineType(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).LineType;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static double GetLineWidth(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).LineWidth;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetLineColor(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).LineColor;
      }

      /// <summary>
      /// Builds the pen from the line type, the truncated width and the converted color through
      /// LinePenMapper; the result becomes data.Pen.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CreateDashStyle(FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType lineType, ushort width, uint color) {
         return LinePenMapper.CreateFromParts(lineType, width, color);
      }

      /// <summary>
      /// Reads the model's Minimun property. It must be a DataInfoBaseModel, because GetVariable
      /// casts it to one to find the address whose data type types the binding.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetMinimum(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).Minimun;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetVariable(object value) {
         return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)value).Variable;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.Hmi.DataType GetDataType(object value) {
         return ((FenviDor.Hmi.Models.Address.AddressModel)value).DataType;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetAddressSource(object value) {
         return ((ServiceContainer)value).AddressSource;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetFormatSource(object value) {
         return ((ServiceContainer)value).FormatSource;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetUnitSource(object value) {
         return ((ServiceContainer)value).UnitSource;
      }

      /// <summary>
      /// Passes every source unchanged to DataBindingFactory.Create, whose result fills one
      /// Bindings slot.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CreateDataBinding(object dataInfo, FenviDor.Hmi.DataType dataType, object addressSource, object deviceLookup, object formatSource, object unitSource) {
         return DataBindingFactory.Create(dataInfo, dataType, addressSource, deviceLookup, formatSource, unitSource);
      }

      /// <summary>
      /// Maximun is read the same way as Minimun and must also be a DataInfoBaseModel.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetMaximum(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).Maximun;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.GraphicsDesigner.Presentation.Shapes.PointType GetDotMarkType(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).DotMarkType;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatText(object first, object second) {
         return string.Concat(first, second);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetDotMarkSize(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).DotMarkSize;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsXAxisProjected(object value) {
         return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel.TrendChartChannelItemModel)value).IsXAxisProjection;
      }
   }
}
