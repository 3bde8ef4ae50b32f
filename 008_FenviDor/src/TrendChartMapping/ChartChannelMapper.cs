/*
 * Converts one trend-chart channel model into a ChartChnPrm build parameter. ToChartChannelParam
 * is an extension method on the channel model. It returns null for unused channels. Otherwise
 * SetChannelFlags first packs the marker, line, projection and dynamic-color options into the
 * _flag bitfield, and the method then fills in the channel id, colors, the two limit variables,
 * the pen and the optional statistics addresses. The second argument is a BuildContext, and its
 * service container supplies the device and the four helper objects that every variable conversion
 * receives. The remaining methods are one-line helpers that cast an argument and read a single
 * property or make a single service call.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using VarConversion;
using DataValueConversion;
using DeviceHosting;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Data;
using PenServices;
using VariableFactories;

namespace TrendChartMapping
{
  internal static class ChartChannelMapper
  {
    /// <summary>
    /// Bits are OR'd into whatever _flag already holds, so nothing here clears earlier bits. Bit 0
    /// means marker, bits 8–11 hold the marker shape code, bits 16 and up hold the marker size, bit
    /// 1 means line, bits 2 and 4 record projection depending on c, and bit 5 means dynamic line
    /// color.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetChannelFlags(object a, object b, bool c)
    {
      ChartChnPrm prm = (ChartChnPrm) b;
      if (IsDotMark(a))
      {
        prm._flag |= 1U;
        // Each shape writes a multiple of 256, so the codes only touch bits 8–11. For example,
        // Diamond with size 5 gives 1 | 1536 | (5 << 16) = 329217. PointType.None keeps only bit 0
        // set.
        switch (GetDotMarkType(a))
        {
          case PointType.None:
            break;
          case PointType.TriangleDown:
            prm._flag |= 512U;
            break;
          case PointType.TriangleUp:
            prm._flag |= 256U;
            break;
          case PointType.Cross:
            prm._flag |= 768U;
            break;
          case PointType.LeftArrow:
            prm._flag |= 1280U;
            break;
          case PointType.RightArrowNoBase:
            prm._flag |= 1024U;
            break;
          case PointType.Diamond:
            prm._flag |= 1536U;
            break;
          case PointType.RightArrow:
            prm._flag |= 2304U;
            break;
          case PointType.Triangle:
            prm._flag |= 2560U;
            break;
          case PointType.Rectangle:
            prm._flag |= 2816U;
            break;
          case PointType.Ellipse:
            prm._flag |= 3072U;
            break;
          case PointType.Star:
            prm._flag |= 1792U;
            break;
          case PointType.Plus:
            prm._flag |= 2048U;
            break;
          default:
            // The exception message is a fixed prefix followed by the enum's text, so a PointType
            // value with no case here stops the build instead of emitting a channel without a
            // shape code.
            throw new InvalidOperationException((string) ConcatStrings((object) "未知的标记点类型", (object) GetDotMarkType(a).ToString()));
        }
        // The size is shifted in as an int and then cast. A size above 65535 therefore loses its
        // high bits, and a negative size sets bits across the upper half.
        prm._flag |= (uint) (GetDotMarkSize(a) << 16);
      }
      // The line bits are skipped for non-line channels. This also means the dynamic-color bit is
      // set only when the channel is drawn as a line, which matches where ToChartChannelParam
      // assigns _penColor.
      if (!IsLineChannel(a))
        return;
      prm._flag |= 2U;
      if (IsXAxisProjection(a))
      {
        // The caller's flag chooses between bit 4 (value 16, when c is true) and bit 2 (value 4,
        // when c is false) for an X-axis projection.
        if (c)
          prm._flag |= 16U;
        else
          prm._flag |= 4U;
      }
      if (UsesDynamicLineColor(a))
        prm._flag |= 32U;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ChartChnPrm ToChartChannelParam(this object a, object b, bool c)
    {
      // Callers must expect null for a channel whose IsUse is false. No parameter object is
      // created for it.
      if (!IsChannelUsed(a))
        return (ChartChnPrm) null;
      // The HMI project builder returned by GetDataSource is cast to IReadonlyDeviceService. The
      // local device it returns provides the color depth used by every color conversion below.
      ILocalDevice localDevice = (ILocalDevice) GetLocalDeviceFromService(GetDataSource(GetServices(b)));
      ChartChnPrm chartChnPrm = new ChartChnPrm();
      // The flags are applied before the other fields. Statistics is the only later step that adds
      // a bit, and it adds bit 6 on top of the bits written here.
      ApplyDotMark(a, chartChnPrm, c);
      chartChnPrm._iChs = (uint) GetChannelId(a);
      // The node color is converted only when markers are enabled, and otherwise it is 0. The
      // conversion uses the device's color bits and the BGR setting of the current model.
      chartChnPrm._nodeColor = IsDotMark(a) ? ParseColor(GetDotMarkColor(a), GetColorBits(localDevice), IsBuildServiceReady(GetBuildServiceInstance())) : 0U;
      // Index 0 holds the minimum and index 1 holds the maximum. Each limit is converted with the
      // data type of the address behind that limit's own variable, so the two limits can differ in
      // type.
      chartChnPrm._lmts1[0] = (Var) CreateVar(GetMinimum(a), GetDataType(GetVariable(GetMinimum(a))), GetPrimaryConfig(GetServices(b)), GetDataSource(GetServices(b)), GetSecondaryConfig(GetServices(b)), GetTertiaryConfig(GetServices(b)), GetQuaternaryConfig(GetServices(b)));
      chartChnPrm._lmts1[1] = (Var) CreateVar(GetMaximum(a), GetDataType(GetVariable(GetMaximum(a))), GetPrimaryConfig(GetServices(b)), GetDataSource(GetServices(b)), GetSecondaryConfig(GetServices(b)), GetTertiaryConfig(GetServices(b)), GetQuaternaryConfig(GetServices(b)));
      if (IsLineChannel(a))
      {
        // The line width is a double that is truncated to ushort for the pen, so a width of 1.9
        // becomes 1.
        chartChnPrm._pen = (TPen) CreatePen(GetLineType(a), (ushort) GetLineWidth(a), ParseColor(GetLineColor(a), GetColorBits(localDevice), IsBuildServiceReady(GetBuildServiceInstance())));
        // A dynamic color is bound to the configured address. Otherwise _penColor becomes a
        // constant Var of 0.
        chartChnPrm._penColor = (Var) (UsesDynamicLineColor(a) ? CreateBoundVar(GetDynamicLineColorAddress(a), GetPrimaryConfig(GetServices(b)), GetDataSource(GetServices(b)), GetSecondaryConfig(GetServices(b)), GetTertiaryConfig(GetServices(b)), GetQuaternaryConfig(GetServices(b))) : CreateConstVar(0));
      }
      else
        chartChnPrm._pen = new TPen();
      // When statistics is enabled, bit index 6 is set and the min and max outputs are bound to
      // their configured addresses. When it is disabled, _min and _max are not assigned here.
      if (UsesStatistics(a))
      {
        BitHelper.SetBitOn(ref chartChnPrm._flag, 6);
        chartChnPrm._min = (Var) CreateBoundVar(GetMinValueAddress(a), GetPrimaryConfig(GetServices(b)), GetDataSource(GetServices(b)), GetSecondaryConfig(GetServices(b)), GetTertiaryConfig(GetServices(b)), GetQuaternaryConfig(GetServices(b)));
        chartChnPrm._max = (Var) CreateBoundVar(GetMaxValueAddress(a), GetPrimaryConfig(GetServices(b)), GetDataSource(GetServices(b)), GetSecondaryConfig(GetServices(b)), GetTertiaryConfig(GetServices(b)), GetQuaternaryConfig(GetServices(b)));
      }
      return chartChnPrm;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsChannelUsed(object a)
    {
      return ((TrendChartChannelItemModel) a).IsUse;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object a)
    {
      return ((BuildContext) a).Services;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataSource(object a)
    {
      return ((StudioServiceContainer) a).GetHmiProjectBuilder();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLocalDeviceFromService(object a)
    {
      return ((IReadonlyDeviceService) a).GetLocalDevice();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplyDotMark(object a, object b, bool c)
    {
      SetChannelFlags(a, b, c);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetChannelId(object a)
    {
      return ((TrendChartChannelItemModel) a).Id;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsDotMark(object a)
    {
      return ((TrendChartChannelItemModel) a).IsDotMark;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDotMarkColor(object a)
    {
      return ((TrendChartChannelItemModel) a).DotMarkColor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetColorBits(object a)
    {
      return ((ILocalDevice) a).ColorBits;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBuildServiceInstance()
    {
      return (object) BuildService.Instance;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsBuildServiceReady(object a)
    {
      // The return value is whether the current model uses BGR byte order, which ParseColor
      // receives as its third argument.
      return ((BuildService) a).UseBgrForCurrentModel();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ParseColor(object a, int b, bool c)
    {
      // The color model value is cast to string before conversion, so a non-string value would
      // throw InvalidCastException at this point.
      return ColorHelper.ToColor((string) a, b, c);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMinimum(object a)
    {
      return ((TrendChartChannelItemModel) a).Minimun;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetVariable(object a)
    {
      // The limit model is treated as a DataInfoBaseModel. Its Variable, read here, is then cast
      // to AddressModel to obtain the data type.
      return ((DataInfoBaseModel) a).Variable;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.DataType GetDataType(object a)
    {
      return ((AddressModel) a).DataType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPrimaryConfig(object a)
    {
      return ((StudioServiceContainer) a).GetTempStore();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSecondaryConfig(object a)
    {
      return ((StudioServiceContainer) a).GetAddressLabelService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTertiaryConfig(object a)
    {
      return ((StudioServiceContainer) a).PPgnCCAGGI();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQuaternaryConfig(object a)
    {
      return ((StudioServiceContainer) a).GetTagLibraryUpdater();
    }

    /// <summary>
    /// This wraps DataValueConverter.ConvertConstantToVar. The argument order must stay as the
    /// value, the data type, the temp store, the project builder, the label service, the result of
    /// PPgnCCAGGI and the tag library updater.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateVar(
      object a,
      FenviDor.Hmi.DataType b,
      object c,
      object f,
      object g,
      object i,
      object o)
    {
      return DataValueConverter.ConvertConstantToVar(a, b, c, f, g, i, o);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMaximum(object a)
    {
      return ((TrendChartChannelItemModel) a).Maximun;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsLineChannel(object a)
    {
      return ((TrendChartChannelItemModel) a).IsLine;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static DashStyleType GetLineType(object a)
    {
      return ((TrendChartChannelItemModel) a).LineType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetLineWidth(object a)
    {
      return ((TrendChartChannelItemModel) a).LineWidth;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLineColor(object a)
    {
      return ((TrendChartChannelItemModel) a).LineColor;
    }

    /// <summary>
    /// This delegates to GraphicPenExtensions.CreatePenFromDashStyle with the dash style, the
    /// truncated width and the converted color.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreatePen(DashStyleType a, ushort b, uint c)
    {
      return (object) GraphicPenExtensions.CreatePenFromDashStyle(a, b, c);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool UsesDynamicLineColor(object a)
    {
      return ((TrendChartChannelItemModel) a).UseDynamicLineColor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateConstVar(int a)
    {
      return (object) ValueConverter2.ToVarFromInt32(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDynamicLineColorAddress(object a)
    {
      return ((TrendChartChannelItemModel) a).DynamicLineColorAddress;
    }

    /// <summary>
    /// This forwards the address model and the same five service objects, in the same order as
    /// CreateVar minus the data type, to RegisterAddressBuilder.lYUmE9O2fx.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateBoundVar(
      object a,
      object b,
      object c,
      object f,
      object g,
      object i)
    {
      return (object) RegisterAddressBuilder.lYUmE9O2fx(a, b, c, f, g, i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool UsesStatistics(object a)
    {
      return ((TrendChartChannelItemModel) a).UseStatistics;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMinValueAddress(object a)
    {
      return ((TrendChartChannelItemModel) a).MinValueAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMaxValueAddress(object a)
    {
      return ((TrendChartChannelItemModel) a).MaxValueAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static PointType GetDotMarkType(object a)
    {
      return ((TrendChartChannelItemModel) a).DotMarkType;
    }

    /// <summary>
    /// Both arguments are cast to string before concatenation, and the result is returned as object
    /// so the caller can cast it to string.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatStrings(object a, object b)
    {
      return (object) ((string) a + (string) b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetDotMarkSize(object a)
    {
      return ((TrendChartChannelItemModel) a).DotMarkSize;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsXAxisProjection(object a)
    {
      return ((TrendChartChannelItemModel) a).IsXAxisProjection;
    }
  }
}
