/*
 * Turns a trend-chart scale model into the build structures for the chart background, the time (X)
 * scale and the data (Y) scale. Each public extension casts its first argument to
 * TrendChartScaleModel and its second to a build context. It returns null when that part is
 * switched off in the model. The private helpers pack model settings into bit flags, lengths and
 * pens, and resolve colours through the local device taken from the context's services.
 * Unsupported enum values for scale type, time format or direction raise InvalidOperationException
 * rather than producing a partial structure.
 */
using System;
using DeviceHosting;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FontRecords;

namespace TrendChartScaleBuild
{
	internal static class TrendChartScaleExtensions
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ChartBkGrdInf BuildChartBackground(this object a, object b)
		{
			TrendChartScaleModel model = (TrendChartScaleModel)a;
			// With neither colour enabled there is nothing to draw, so null is returned and the
			// device is never resolved.
			if (!model.IsBackgroundColor && !model.IsScaleAeraColor)
			{
				return null;
			}
			ILocalDevice localDevice = ResolveLocalDevice(b);
			ChartBkGrdInf result = new ChartBkGrdInf();
			if (model.IsBackgroundColor)
			{
				// Bit value 1 marks the background brush and 2 marks the scale-area brush, so both
				// colours together give _flag 3.
				result._flag |= 1u;
				// The same colour goes into both _bk and _pat, so the brush stays one solid colour
				// whatever its pattern field does.
				result._bkgrdBrh = new TBrush
				{
					_flag = 1u,
					_bk = ToColorValue(model.BackgroundColor, localDevice),
					_pat = ToColorValue(model.BackgroundColor, localDevice)
				};
			}
			if (!model.IsScaleAeraColor)
			{
				return result;
			}
			result._flag |= 2u;
			result._scaleBrh = new TBrush
			{
				_flag = 1u,
				_bk = ToColorValue(model.ScaleAeraColor, localDevice),
				_pat = ToColorValue(model.ScaleAeraColor, localDevice)
			};
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static TimeScaleInf BuildTimeScale(this object a, object b, TrendChartDirectionType c)
		{
			TrendChartScaleModel model = (TrendChartScaleModel)a;
			if (!model.IsScaleX)
			{
				return null;
			}
			TimeScaleInf result = new TimeScaleInf();
			// The X value type only affects the flag when IsUseFlagX is set; otherwise even an
			// unsupported value type passes here and the scale is still built.
			if (model.IsUseFlagX)
			{
				switch (model.XScaleValueType)
				{
				case TrendChartXScaleValueType.NumberingX:
					break;
				case TrendChartXScaleValueType.SeriesX:
					result._flag |= 1u;
					break;
				default:
					throw new InvalidOperationException("未知的X轴刻度类型" + model.XScaleValueType.ToString());
				}
			}
			// Both calls read the same model, so the scale length in _scl and the format in _time
			// stay consistent; _time is null unless IsUseFlagX is set and the type is SeriesX.
			result._scl = BuildXScale(model, b, c);
			result._time = BuildTimeFormat(model);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static TimeFmt BuildTimeFormat(TrendChartScaleModel model)
		{
			if (!model.IsUseFlagX)
			{
				return null;
			}
			if (model.XScaleValueType != TrendChartXScaleValueType.SeriesX)
			{
				return null;
			}
			TimeFmt result = new TimeFmt();
			// Time codes 16, 32 and 64 sit above the date codes 1 to 7 used below, so ORing both
			// never collides. For example, HM with MM_DD gives 32 | 5 = 37.
			if (model.ShowTime)
			{
				switch (model.TimeScaleFormat)
				{
				case TrendChartTimeFormat.HM:
					result._flag |= 32u;
					break;
				case TrendChartTimeFormat.HMS:
					result._flag |= 16u;
					break;
				case TrendChartTimeFormat.MS:
					result._flag |= 64u;
					break;
				default:
					throw new InvalidOperationException("时间格式异常:" + model.TimeScaleFormat.ToString());
				}
			}
			// With ShowDate off, the separator stays unset and bits 12 and 13 are never touched.
			if (!model.ShowDate)
			{
				return result;
			}
			char separator = '\0';
			// A DateFormat not listed leaves the low date bits at zero instead of throwing.
			switch (model.DateFormat)
			{
			case DateFormatType.MM_DD:
				result._flag |= 5u;
				break;
			case DateFormatType.DD_MM:
				result._flag |= 4u;
				break;
			case DateFormatType.YY_MM:
				result._flag |= 6u;
				break;
			case DateFormatType.YY_MM_DD:
				result._flag |= 1u;
				break;
			case DateFormatType.MM_DD_YY:
				result._flag |= 2u;
				break;
			case DateFormatType.DD_MM_YY:
				result._flag |= 3u;
				break;
			case DateFormatType.YYYY_MM_DD:
				result._flag |= 7u;
				break;
			}
			// Bits 12 and 13 are added only when a date and a time are both shown.
			if (model.ShowDate && model.ShowTime)
			{
				BitHelper.SetBitOn(ref result._flag, 12);
				BitHelper.SetBitOn(ref result._flag, 13);
			}
			// An unlisted separator leaves _sepChar as '\0'.
			switch (model.DateSeparator)
			{
			case DateSeparator.Slash:
				separator = '/';
				break;
			case DateSeparator.Minus:
				separator = '-';
				break;
			case DateSeparator.Dot:
				separator = '.';
				break;
			}
			result._sepChar = separator;
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static ScaleInf BuildXScale(TrendChartScaleModel model, object b, TrendChartDirectionType c)
		{
			ILocalDevice localDevice = ResolveLocalDevice(b);
			ScaleInf result = new ScaleInf();
			// Bits 0 and 1 are set on every X scale before the optional bits 4, 8 and 32 are ORed
			// in.
			BitHelper.SetBitOn(ref result._flag, 0);
			BitHelper.SetBitOn(ref result._flag, 1);
			if (model.IsUseSubScaleX)
			{
				result._flag |= 4u;
			}
			if (model.IsUseFlagX)
			{
				result._flag |= 8u;
			}
			if (model.IsXShowGrid)
			{
				result._flag |= 32u;
			}
			// In the X scale, bits 8 and 11 always take opposite values chosen by the chart
			// direction. Any other direction throws before the pen is built.
			if (c == TrendChartDirectionType.XHorizontal)
			{
				BitHelper.SetBit(ref result._flag, 8, 0u);
				BitHelper.SetBit(ref result._flag, 11, 1u);
			}
			else if (c == TrendChartDirectionType.YVertical)
			{
				BitHelper.SetBit(ref result._flag, 8, 1u);
				BitHelper.SetBit(ref result._flag, 11, 0u);
			}
			else
			{
				throw new InvalidOperationException("方向未定义:" + c.ToString());
			}
			result._pen = new TPen
			{
				_c = ToColorValue(model.ScaleXColor, localDevice),
				_flag = 1,
				_width = 1
			};
			result._nDivs1 = (uint)model.MainScaleBisectionX;
			result._len1 = (uint)model.MainScaleLengthX;
			// Minor divisions and length are forced to zero when sub-scales are off, so stale
			// model values never leak into the output.
			result._nDivs2 = (uint)(model.IsUseSubScaleX ? model.SubScaleBitsectionX : 0);
			result._len2 = (uint)(model.IsUseSubScaleX ? model.SubScaleLengthX : 0);
			result._nInts = BuildXScaleBits(model);
			// Without labels the font is a default TFont rather than one mapped from FontInfoX.
			result._ft = model.IsUseFlagX ? (TFont)ReadonlyFontMapper.ToBuildFont(model.FontInfoX, b) : new TFont();
			// Grid pen 0 uses flag 1 and pen 1 uses flag 3; with the grid off both are default
			// pens.
			result._gridPens[0] = CreateGridPen(model.IsXShowGrid, model.XGridColor, localDevice, 1);
			result._gridPens[1] = CreateGridPen(model.IsXShowGrid, model.XGridColor, localDevice, 3);
			// Bits 16 and 17 get the value 1 only for a SeriesX scale showing both time and date;
			// every other case returns without them.
			if (model.XScaleValueType != TrendChartXScaleValueType.SeriesX)
			{
				return result;
			}
			if (!model.ShowTime)
			{
				return result;
			}
			if (!model.ShowDate)
			{
				return result;
			}
			BitHelper.SetBits(ref result._flag, 16, 2, 1);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static uint BuildXScaleBits(TrendChartScaleModel model)
		{
			if (!model.IsUseFlagX)
			{
				return 0u;
			}
			TrendChartXScaleValueType valueType = model.XScaleValueType;
			if (valueType == TrendChartXScaleValueType.NumberingX)
			{
				return 10u;
			}
			if (valueType != TrendChartXScaleValueType.SeriesX)
			{
				throw new InvalidOperationException("未知的X轴刻度类型" + model.XScaleValueType.ToString());
			}
			uint length = 0u;
			if (model.ShowTime)
			{
				switch (model.TimeScaleFormat)
				{
				case TrendChartTimeFormat.HM:
					length = 5u;
					break;
				case TrendChartTimeFormat.HMS:
					length = 8u;
					break;
				case TrendChartTimeFormat.MS:
					length = 5u;
					break;
				default:
					throw new InvalidOperationException("未知时间类型" + model.TimeScaleFormat.ToString());
				}
			}
			// With no date, the time width alone is returned, which is 0 when ShowTime is also
			// off.
			if (!model.ShowDate)
			{
				return length;
			}
			// Each date case only raises the length to its own width and never lowers a wider time
			// width; an unlisted DateFormat keeps the time width.
			switch (model.DateFormat)
			{
			case DateFormatType.MM_DD:
			case DateFormatType.DD_MM:
			case DateFormatType.YY_MM:
				if (length < 5u)
				{
					length = 5u;
				}
				break;
			case DateFormatType.YY_MM_DD:
			case DateFormatType.MM_DD_YY:
			case DateFormatType.DD_MM_YY:
				if (length < 8u)
				{
					length = 8u;
				}
				break;
			case DateFormatType.YYYY_MM_DD:
				if (length < 10u)
				{
					length = 10u;
				}
				break;
			}
			return length;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static DataScaleInf BuildYDataScale(this object a, object b, TrendChartDirectionType c)
		{
			TrendChartScaleModel model = (TrendChartScaleModel)a;
			if (!model.IsScaleY)
			{
				return null;
			}
			DataScaleInf result = new DataScaleInf();
			switch (model.YScaleValueType)
			{
			case TrendChartYScaleValueType.ChannelY:
				// The channel number is shifted into bits 24 and above. For example, ChannelValue
				// 3 gives 0x03000000. Only its low 8 bits survive the shift into 32 bits.
				result._flag |= (uint)(model.ChannelValue << 24);
				break;
			case TrendChartYScaleValueType.NumberingY:
				result._flag |= 1u;
				break;
			default:
				throw new InvalidOperationException("Y轴刻度类型异常" + model.YScaleValueType.ToString());
			}
			result._scl = BuildYScale(model, b, c);
			// Only NumberingY carries numeric limits; a ChannelY scale returns with _lmts as the
			// constructor left it.
			if (model.YScaleValueType != TrendChartYScaleValueType.NumberingY)
			{
				return result;
			}
			StudioServiceContainer services = GetServices(b);
			// Minimum and maximum are both converted as Double through the same service set,
			// filling _lmts[0] and _lmts[1] in that order.
			result._lmts[0] = (Var)VariableValueConversion.VariableConverter.ConvertNumberValue(model.Minimum, DataType.Double, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
			result._lmts[1] = (Var)VariableValueConversion.VariableConverter.ConvertNumberValue(model.Maximum, DataType.Double, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static ScaleInf BuildYScale(TrendChartScaleModel model, object b, TrendChartDirectionType c)
		{
			ScaleInf result = new ScaleInf();
			BitHelper.SetBitOn(ref result._flag, 0);
			BitHelper.SetBitOn(ref result._flag, 1);
			if (model.IsUseSubScaleY)
			{
				result._flag |= 4u;
			}
			if (model.IsUseFlagY)
			{
				result._flag |= 8u;
			}
			// A horizontal chart also sets bit 4 on the Y scale, which the X scale never sets.
			if (c == TrendChartDirectionType.XHorizontal)
			{
				BitHelper.SetBitOn(ref result._flag, 4);
			}
			if (model.IsYShowGrid)
			{
				result._flag |= 32u;
			}
			// In the Y scale, bit 8 follows the direction while bit 11 is always cleared. This is
			// unlike the X scale, where the two bits always differ.
			if (c == TrendChartDirectionType.XHorizontal)
			{
				BitHelper.SetBit(ref result._flag, 8, 1u);
				BitHelper.SetBit(ref result._flag, 11, 0u);
			}
			else if (c == TrendChartDirectionType.YVertical)
			{
				BitHelper.SetBit(ref result._flag, 8, 0u);
				BitHelper.SetBit(ref result._flag, 11, 0u);
			}
			else
			{
				throw new InvalidOperationException("方向未定义:" + c.ToString());
			}
			ILocalDevice localDevice = ResolveLocalDevice(b);
			result._pen = new TPen
			{
				_c = ToColorValue(model.ScaleYColor, localDevice),
				_flag = 1,
				_width = 1
			};
			result._nDivs1 = (uint)model.MainScaleBisectionY;
			result._len1 = (uint)model.MainScaleLengthY;
			result._nDivs2 = (uint)(model.IsUseSubScaleY ? model.SubScaleBitsectionY : 0);
			result._len2 = (uint)(model.IsUseSubScaleY ? model.SubScaleLengthY : 0);
			// Integer and decimal digit counts come straight from the model when labels are on,
			// and are 0 otherwise.
			result._nInts = (uint)(model.IsUseFlagY ? model.Interge : 0);
			result._nDecs = (uint)(model.IsUseFlagY ? model.Decimal : 0);
			result._ft = model.IsUseFlagY ? (TFont)ReadonlyFontMapper.ToBuildFont(model.FontInfoY, b) : new TFont();
			result._gridPens[0] = CreateGridPen(model.IsYShowGrid, model.YGridColor, localDevice, 1);
			result._gridPens[1] = CreateGridPen(model.IsYShowGrid, model.YGridColor, localDevice, 3);
			return result;
		}

		private static TPen CreateGridPen(bool showGrid, object color, ILocalDevice localDevice, int flag)
		{
			TPen pen = new TPen();
			if (showGrid)
			{
				pen._c = ToColorValue(color, localDevice);
				pen._flag = flag;
				pen._width = 1;
			}
			return pen;
		}

		private static StudioServiceContainer GetServices(object context)
		{
			// The context must be a BuildContexts.BuildContext whose Services is a
			// StudioServiceContainer; any other object fails with InvalidCastException.
			return (StudioServiceContainer)((BuildContexts.BuildContext)context).Services;
		}

		private static ILocalDevice ResolveLocalDevice(object context)
		{
			// The device is looked up again on each call rather than cached, so it reflects the
			// context passed to that call.
			IReadonlyDeviceService deviceService = (IReadonlyDeviceService)GetServices(context).GetHmiProjectBuilder();
			return (ILocalDevice)deviceService.GetLocalDevice();
		}

		private static uint ToColorValue(object color, ILocalDevice localDevice)
		{
			// The colour must be a string; the device's ColorBits and the BGR choice for the
			// current model both shape the packed value.
			return ColorHelper.ToColor((string)color, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
		}
	}
}
