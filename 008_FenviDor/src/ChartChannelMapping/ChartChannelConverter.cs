/*
 * Turns a data block channel item model into the two chart channel structures the HMI build
 * writes: a register record (ChartChnReg) and a parameter record (ChartChnPrm). ToChartChnReg and
 * ToChartChnPrm take the item and a build context as plain objects. Every helper below casts its
 * argument to the concrete type it needs, so a wrong runtime type fails with InvalidCastException.
 * Addresses and limits are compiled against five services, each read again from the context's
 * HmiServiceContainer on every call. Colors are converted using the local device's color depth and
 * the build service's BGR setting.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using BuildServices;
using BuildContexts;
using AddressCompiler;
using VariableValueConversion;
using PenStyleConversion;
using Torvoto.Presentation;

namespace ChartChannelMapping
{
	internal static class ChartChannelConverter
	{
		/// <summary>
		/// The panel's shape codes by name, as 009's Channel writes them; the default SolidRound is the
		/// solid circle. Every code is a multiple of 256 and below 4096, so OR-ing one in touches only
		/// bits 8 to 11. It never disturbs the flag bits 0 to 2 or the size field from bit 16.
		/// </summary>
		private static readonly Dictionary<PointType, uint> DotTypeFlags = new Dictionary<PointType, uint>
		{
			{ PointType.Round, 0u }, { PointType.Rectangle, 512u }, { PointType.Triangle, 256u }, { PointType.SolidTriangle, 768u },
			{ PointType.空心五边形, 1280u }, { PointType.空心六边形, 1024u }, { PointType.空心星形, 1536u }, { PointType.实心醒目三角形, 2304u },
			{ PointType.实心醒目圆形, 2560u }, { PointType.实心醒目星形, 2816u }, { PointType.实心醒目五边, 3072u }, { PointType.实心时钟指针, 1792u },
			{ PointType.实心醒目六边, 2048u }, { PointType.SolidRound, 2560u },
		};

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ChartChnReg ToChartChnReg(this object channelItem, object context)
		{
			ChartChnReg result = new ChartChnReg();
			// Bit 0 is set before either variable is built, so the register flag carries it
			// whatever the compiled addresses are.
			BitHelper.SetBitOn(ref result._flag, 0);
			// Despite the helper names, the five trailing arguments are the register table,
			// project, address label, device tag library and session cache services, always passed
			// in that order. _var1 compiles the samples count and _var2 the start address.
			result._var1 = (Var)CreateVar(GetSamplesCount(channelItem), GetDeviceId(GetServices(context)), GetVariableIndex(GetServices(context)), GetDataBits(GetServices(context)), GetStartBit(GetServices(context)), GetBitLength(GetServices(context)));
			result._var2 = (Var)CreateVar(GetStartAddress(channelItem), GetDeviceId(GetServices(context)), GetVariableIndex(GetServices(context)), GetDataBits(GetServices(context)), GetStartBit(GetServices(context)), GetBitLength(GetServices(context)));
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ChartChnPrm ToChartChnPrm(this object channelItem, object context)
		{
			ChartChnPrm result = new ChartChnPrm();
			// The project service object returned by GetVariableIndex is what gets cast to
			// IReadonlyDeviceService to find the local device, whose ColorBits drive both colors
			// below.
			ILocalDevice localDevice = (ILocalDevice)ResolveLocalDevice(GetVariableIndex(GetServices(context)));
			// Only _flag is touched here; marker and line bits are composed before the remaining
			// fields are filled.
			ApplyDotStyleStep(channelItem, result);
			result._iChs = (uint)GetChannelNumber(channelItem);
			// The node color is 0 when no dot mark is used. Otherwise the dot color string goes
			// through ColorHelper.ToColor with the device color bits and BGR choice.
			result._nodeColor = (uint)(HasDotMark(channelItem) ? ((int)ToColorValue(GetDotColor(channelItem), GetColorBits(localDevice), IsBuildEnabled(GetBuildService()))) : 0);
			// Without a line the pen is a default TPen. The width cast to ushort drops any
			// fraction, so a LineWidth of 2.9 becomes 2.
			result._pen = (TPen)(HasLine(channelItem) ? CreatePen(GetLineDashStyle(channelItem), (ushort)GetLineWidth(channelItem), ToColorValue(GetLineColor(channelItem), GetColorBits(localDevice), IsBuildEnabled(GetBuildService()))) : new TPen());
			// Slot 0 holds the minimum and slot 1 the maximum. Both are converted with the
			// channel's DataType, so the limits are interpreted in the same type as the channel.
			result._lmts1[0] = (Var)CreateLimitedVar(GetMinimum(channelItem), GetDataType(channelItem), GetDeviceId(GetServices(context)), GetVariableIndex(GetServices(context)), GetDataBits(GetServices(context)), GetStartBit(GetServices(context)), GetBitLength(GetServices(context)));
			result._lmts1[1] = (Var)CreateLimitedVar(GetMaximum(channelItem), GetDataType(channelItem), GetDeviceId(GetServices(context)), GetVariableIndex(GetServices(context)), GetDataBits(GetServices(context)), GetStartBit(GetServices(context)), GetBitLength(GetServices(context)));
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ApplyMarkerFlags(object channelItem, object prm)
		{
			ChartChnPrm chartChnPrm = (ChartChnPrm)prm;
			if (HasDotMark(channelItem))
			{
				BitHelper.SetBitOn(ref chartChnPrm._flag, 0);
				PointType dotType = GetDotType(channelItem);
				// A dot type missing from DotTypeFlags throws InvalidOperationException whose
				// message ends with the enum name, rather than silently writing shape code 0.
				if (!DotTypeFlags.TryGetValue(dotType, out uint dotTypeFlag))
				{
					throw new InvalidOperationException((string)ConcatStrings("未知的标记点类型", dotType.ToString()));
				}
				// Worked example: a dot-marked Triangle gives bit 0 (1) OR 256, a flag of 257
				// before the size field.
				chartChnPrm._flag |= dotTypeFlag;
				// The dot size is truncated by the uint cast and written by SetBits at bit 16 with
				// 8 as the width argument.
				BitHelper.SetBits(ref chartChnPrm._flag, 16, 8, (uint)GetDotSize(channelItem));
			}
			if (HasLine(channelItem))
			{
				// Line bit 1 is set independently of the dot bits. With X projection as well, bits
				// 1 and 2 add 6 to the flag.
				BitHelper.SetBitOn(ref chartChnPrm._flag, 1);
				if (HasXProjection(channelItem))
				{
					// Projection is only recorded when a line is used; IsUseXProjection alone
					// leaves bit 2 clear.
					BitHelper.SetBitOn(ref chartChnPrm._flag, 2);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSamplesCount(object a)
		{
			return ((DataBlockChannelItemModel)a).SamplesCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			return ((IBuildContext)a).Services;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceId(object a)
		{
			// Returns the register table service, not an identifier, and is used only as an
			// argument to the compilers.
			return ((HmiServiceContainer)a).RegisterTableService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVariableIndex(object a)
		{
			return ((HmiServiceContainer)a).HmiProjectService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataBits(object a)
		{
			return ((HmiServiceContainer)a).AddressLabelService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStartBit(object a)
		{
			return ((HmiServiceContainer)a).DeviceTagLibraryService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBitLength(object a)
		{
			return ((HmiServiceContainer)a).SessionCache();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVar(object a, object b, object c, object deviceArgument, object labelArgument, object cacheArgument)
		{
			// Delegates to RegisterCompiler.BuildAddressValue; the caller casts the result to Var.
			return RegisterCompiler.BuildAddressValue(a, b, c, deviceArgument, labelArgument, cacheArgument);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStartAddress(object a)
		{
			return ((DataBlockChannelItemModel)a).StartAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveLocalDevice(object a)
		{
			// The argument must implement IReadonlyDeviceService or the cast throws.
			return ((IReadonlyDeviceService)a).GetLocalDevice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyDotStyleStep(object a, object prm)
		{
			// Only forwards to ApplyMarkerFlags.
			ApplyMarkerFlags(a, prm);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChannelNumber(object a)
		{
			return ((DataBlockChannelItemModel)a).ChannelNumber;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasDotMark(object a)
		{
			return ((DataBlockChannelItemModel)a).IsUseDotMark;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDotColor(object a)
		{
			return ((DataBlockChannelItemModel)a).DotColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetColorBits(object a)
		{
			return ((ILocalDevice)a).ColorBits;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBuildService()
		{
			return BuildService.Instance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBuildEnabled(object a)
		{
			// The result is passed as the third argument of ColorHelper.ToColor, choosing whether
			// the model uses BGR ordering.
			return ((BuildService)a).UseBgrForCurrentModel();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToColorValue(object a, int b, bool c)
		{
			// The color model value must be a string; any other type fails the cast.
			return ColorHelper.ToColor((string)a, b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasLine(object a)
		{
			return ((DataBlockChannelItemModel)a).IsUseLine;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DashStyleType GetLineDashStyle(object a)
		{
			return ((DataBlockChannelItemModel)a).LineDashStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetLineWidth(object a)
		{
			return ((DataBlockChannelItemModel)a).LineWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLineColor(object a)
		{
			return ((DataBlockChannelItemModel)a).LineColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreatePen(DashStyleType dashStyleType, ushort width, uint color)
		{
			// Combines dash style, width and converted color into the TPen stored as the channel's
			// pen.
			return PenExtensions.CreatePenFromStyle(dashStyleType, width, color);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMinimum(object a)
		{
			return ((DataBlockChannelItemModel)a).Minimum;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataType GetDataType(object a)
		{
			return ((DataBlockChannelItemModel)a).DataType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateLimitedVar(object a, DataType dataType, object deviceArgument, object indexArgument, object labelArgument, object tagArgument, object cacheArgument)
		{
			// The data type argument lets VariableConverter interpret the minimum or maximum for
			// the channel's type.
			return VariableConverter.ConvertNumberModel(a, dataType, deviceArgument, indexArgument, labelArgument, tagArgument, cacheArgument);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMaximum(object a)
		{
			return ((DataBlockChannelItemModel)a).Maximum;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static PointType GetDotType(object a)
		{
			return ((DataBlockChannelItemModel)a).DotType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object b)
		{
			// Builds the exception text for an unknown dot type.
			return (string)a + (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetDotSize(object a)
		{
			// Returned as double; ApplyMarkerFlags truncates it when packing it into the flag.
			return ((DataBlockChannelItemModel)a).DotSize;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasXProjection(object a)
		{
			// Read only after HasLine is true.
			return ((DataBlockChannelItemModel)a).IsUseXProjection;
		}
	}
}
