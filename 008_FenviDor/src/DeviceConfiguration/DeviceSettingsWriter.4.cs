/*
 * Fills a DeviceRegisters object from the writer's instance fields globalConfig, buildContext,
 * dataTypeSource and addressTable, which these methods read but never assign. Each Apply method
 * handles one group of settings. Most of them OR bit masks into the flag words GeuFRQq2sy and
 * PrNF2xmi3H and store computed values in other register fields. Because OR never clears a bit,
 * those results assume the flag words start without the bits in question. Each internal static
 * helper below casts its object argument to one concrete type and returns one member or makes one
 * call, so an argument of any other type throws InvalidCastException.
 */
using Registers;
using aSYtpXyPQuji2Uldr6;
using ConfigModels;
using ScreenModels;
using System.Runtime.CompilerServices;
using Torvoto.BitHelper;
using FenviDor.Hmi.Configurations;
using Torvoto.Services;
using ViewModels;
using WindowBuilds;
using ICSharpCode.Core;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using System;
using Expressions;
using ConfigurationItems;
using FenviDor.Hmi.Models;
using PropertyAppliers;
using Locating2;
using FenviDor.Locating;

namespace DeviceConfiguration
{
	internal partial class DeviceSettingsWriter
	{
		/// <summary>
		/// An unknown byte order throws before PrNF2xmi3H is touched, so a failed call leaves that
		/// word unchanged. Bit 21 of GeuFRQq2sy is the only bit here written with either value, 0
		/// or 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyByteOrder(DeviceRegisters a)
		{
			ByteOrderType byteOrderType = rlWr0bsmrk77ArQLbsT8(globalConfig);
			if (byteOrderType == ByteOrderType.LittleEndian)
			{
				BitHelper.SetBit(ref a.GeuFRQq2sy, 21, 0u);
			}
			else if (byteOrderType == ByteOrderType.BigEndian)
			{
				BitHelper.SetBit(ref a.GeuFRQq2sy, 21, 1u);
			}
			else
			{
				throw new InvalidOperationException((string)vdLAJdscSbSEkfu2NwE5("未知的ByteOrder类型:", byteOrderType));
			}
			int value = qpLSFXsmqQ7XYYlfNiFy(globalConfig);
			// A zero from this setting sets bit 0; any other value leaves that bit as it was.
			if (value == 0)
			{
				a.PrNF2xmi3H |= 1;
			}
			value = ij7tUosmQ6Im97U00pMi(globalConfig);
			// Values 0, 1 and 2 put 3, 2 and 1 into the two-bit field at bits 4 and 5 (48 is 0x30,
			// 32 is 0x20, 16 is 0x10). Any other value writes nothing, so the field stays 0 if it
			// started clear.
			switch (value)
			{
			case 0:
				a.PrNF2xmi3H |= 48;
				break;
			case 1:
				a.PrNF2xmi3H |= 32;
				break;
			case 2:
				a.PrNF2xmi3H |= 16;
				break;
			}
			value = rTYTnHsmDPLCkBLoL9HH(globalConfig);
			// Same mapping at bits 8 and 9: 768, 512 and 256 put 3, 2 or 1 there.
			switch (value)
			{
			case 0:
				a.PrNF2xmi3H |= 768;
				break;
			case 1:
				a.PrNF2xmi3H |= 512;
				break;
			case 2:
				a.PrNF2xmi3H |= 256;
				break;
			}
		}

		/// <summary>
		/// DqVFswZwg5 is always assigned, while the second call runs only when the flag read from
		/// globalConfig is true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyNetworkSettings(DeviceRegisters a)
		{
			a.DqVFswZwg5 = rpmVWXsAJfksUiAiSpCt(globalConfig, iKaYTQsmeiR9Ta84UFhP(globalConfig), buildContext);
			if (gAmpAEsmFpHr5fHep1WR(globalConfig))
			{
				pOPmeWsmRdJkTnAdaPKc(a, thj8uDsmNp3wAZawP6XL(f10MIismuQgpaZaLrZW9(GetServices(buildContext)), TOdujpsm7pVdA60A6HYV(globalConfig)));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyTouchPanelSettings(DeviceRegisters a)
		{
			// The second operand is evaluated only for a resistive panel. Both branches write bit
			// 31 and sr9FKeN396, so unlike the OR-based settings this result does not depend on
			// what the register held before.
			if (BRjPpIsmENbX5FQwaV4u(fWMUuLsmhZPm3CH5T8Tc(ISZtNAsmlOpWeTej3BTW(X0RMOGsmvRdGCVT8QBFR(GetServices(buildContext))), iOhLUjsmtKMEMKt4beM2(dataTypeSource))) == TPType.Resistive && qfOrSesmiCdkHqykG0rh(globalConfig))
			{
				BitHelper.SetBit(ref a.GeuFRQq2sy, 31, 1u);
				// GetServices casts buildContext to ServiceContext, and GetSourceValue then needs
				// that Services value to be a ServiceContainer.
				a.sr9FKeN396 = jjyesVsmGkuTaBGjHmKZ(GetSourceValue(GetServices(buildContext)));
			}
			else
			{
				BitHelper.SetBit(ref a.GeuFRQq2sy, 31, 0u);
				a.sr9FKeN396 = 0u;
			}
		}

		/// <summary>
		/// Only a PLC clock source writes anything, setting bit 8 (256) and x1xFVX8u7R. For any
		/// other source both keep their prior values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyClockSettings(DeviceRegisters a)
		{
			ClockSourceType b = BpN7KismYUvTejFGblvf(globalConfig);
			if (b == ClockSourceType.Plc)
			{
				a.GeuFRQq2sy |= 256u;
				// The four lookups each call GetServices afresh on the same buildContext.
				a.x1xFVX8u7R = oyyExMscZwN89SP95LEv(F7p9NAsmwAYMuT4TpcP8(globalConfig), GetPortValue(GetServices(buildContext)), GetDeviceAddress(GetServices(buildContext)), GetHostValue(GetServices(buildContext)), GetUserValue(GetServices(buildContext)));
			}
		}

		/// <summary>
		/// The two blocks are independent. Bit 6 (64) and bit 7 (128) are set whenever their outer
		/// flag is true, even when the inner flag is false and Y4PFuJRPkW or xd1FC6v1E1 is left
		/// unassigned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyPrintSettings(DeviceRegisters a)
		{
			if (TrChMRsmImpBcxGQBs0Q(globalConfig))
			{
				a.QntFMBUBNL = KOhIIMsm13lomI8QcZ5Z(E4NvlHsmZsXcF6DGEfAb(globalConfig));
				if (iuYyjbsmSwrefFKMspY6(globalConfig))
				{
					a.Y4PFuJRPkW = oyyExMscZwN89SP95LEv(xalwvgsmy1hI58xboCeS(globalConfig), GetPortValue(GetServices(buildContext)), GetDeviceAddress(GetServices(buildContext)), GetHostValue(GetServices(buildContext)), GetUserValue(GetServices(buildContext)));
				}
				a.GeuFRQq2sy |= 64u;
			}
			if (j67e4Ism2AyiAYl9b8KV(globalConfig))
			{
				if (hWyxWhsma4srK0ElBjqE(globalConfig))
				{
					a.xd1FC6v1E1 = oyyExMscZwN89SP95LEv(a8fPCvsmktfjAheSbbFR(globalConfig), GetPortValue(GetServices(buildContext)), GetDeviceAddress(GetServices(buildContext)), GetHostValue(GetServices(buildContext)), GetUserValue(GetServices(buildContext)));
				}
				a.GeuFRQq2sy |= 128u;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyDisplaySettings(DeviceRegisters a)
		{
			DisplayType displayType = IkRGCasmOVgAFOs1Fant(vLbvOKscRxtBhXsav1RC(dataTypeSource));
			// Rotation is a two-bit field at bits 12 and 13: 0 for Rotate0, 1 (4096), 2 (8192) and
			// 3 (12288 = 4096 + 8192).
			switch (displayType)
			{
			case DisplayType.Rotate0:
				break;
			case DisplayType.Rotate90:
				a.GeuFRQq2sy |= 4096u;
				break;
			case DisplayType.Rotate180:
				a.GeuFRQq2sy |= 8192u;
				break;
			case DisplayType.Rotate270:
				a.GeuFRQq2sy |= 12288u;
				break;
			default:
				throw new InvalidOperationException((string)vdLAJdscSbSEkfu2NwE5("未知的数据类型：", displayType));
			}
			// Top sets bit 15 (32768) and Bottom leaves it clear. Any other position throws after
			// the rotation bits were already ORed in, so the register is left partly updated.
			ExtendedPropertyPublicWindowPositionType extendedPropertyPublicWindowPositionType = twYwCIsmWXsvtfVXLXKb(addressTable);
			if (extendedPropertyPublicWindowPositionType == ExtendedPropertyPublicWindowPositionType.Top)
			{
				a.GeuFRQq2sy |= 32768u;
			}
			else if (extendedPropertyPublicWindowPositionType != ExtendedPropertyPublicWindowPositionType.Bottom)
			{
				throw new InvalidOperationException((string)vdLAJdscSbSEkfu2NwE5("未知的数据类型：", extendedPropertyPublicWindowPositionType));
			}
			// Bits 16, 17 and 18 (65536, 131072, 262144) are separate yes/no flags, all taken from
			// addressTable.
			if (QUMbIRsmKZ5dgT1HsAHh(addressTable))
			{
				a.GeuFRQq2sy |= 65536u;
			}
			if (jrC5iRsmVllMoB8ucDT0(addressTable))
			{
				a.GeuFRQq2sy |= 131072u;
			}
			// IsTrialFunction casts addressTable to ExtendedPropertyModel, so addressTable must be
			// of that type here.
			if (IsTrialFunction(addressTable))
			{
				a.GeuFRQq2sy |= 262144u;
			}
		}

		/// <summary>
		/// Every Apply method that needs services goes through this helper. Its argument must be a
		/// ServiceContext, and the getters that read from the returned Services cast it to
		/// ServiceContainer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			return ((ServiceContext)a).Services;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceSetting(object a)
		{
			return ((ServiceContainer)a).jtDNP0tXRN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScreenInfo(object a)
		{
			return ((ScreenSettings)a).lUpMcDHVIk;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScreenSize(object a)
		{
			return ((ScreenSettings)a).EgfMW3NgnB;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceAddress(object a)
		{
			return ((ServiceContainer)a).pDLNHXJtPa;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetModel(object a)
		{
			return ((ModelHolder)a).Model;
		}

		/// <summary>
		/// Parses through an IStringParser instance, unlike ParseString below, which calls the
		/// static StringParser.Parse.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ParseValue(object a, object b)
		{
			return ((IStringParser)a).Parse((string)b);
		}

		/// <summary>
		/// b is passed as the only format argument, so only the {0} placeholder can be filled. A
		/// higher placeholder index throws FormatException, and a null format string throws
		/// ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatText(object a, object b)
		{
			return string.Format((string)a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddItem(object a, object b)
		{
			((ServiceContext)a).IAMYj6NChL((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceValue(object a)
		{
			return ((ServiceContainer)a).Gy4NbnFV3O;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetWindowBuildId(object a)
		{
			return ((WindowBuildSource)a).GetPulicWindowBuildId();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ParseString(object a)
		{
			return StringParser.Parse((string)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsTrialFunction(object a)
		{
			return ((ExtendedPropertyModel)a).IsTrialFun;
		}

		/// <summary>
		/// In this file GetPortValue, GetDeviceAddress, GetHostValue and GetUserValue are always
		/// passed together as the last four arguments of oyyExMscZwN89SP95LEv, each on a fresh
		/// GetServices result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPortValue(object a)
		{
			return ((ServiceContainer)a).QptNjevf5g;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHostValue(object a)
		{
			return ((ServiceContainer)a).uWyNzoU9ys;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUserValue(object a)
		{
			return ((ServiceContainer)a).eqAg4sck4G;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object EvaluateExpression(object a, object b, object e, object g, object i, object o)
		{
			return ExpressionEvaluator.YIR7KjowoU(a, b, e, g, i, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyConfiguration(object a, object b)
		{
			((DeviceRegisters)a).G9GsS5fwGM((ConfigurationItem)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetAdjustedColor(object a)
		{
			return ((HMIProjectModel)a).AdjustedColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocalDevice3(object a)
		{
			return ((IReadonlyDeviceService)a).GetLocalDevice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReverseColor(object a)
		{
			return ((ILocalDevice)a).ReverseColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGprs(object a)
		{
			return ((HMIProjectModel)a).IsGprs;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrinterInfo(object a)
		{
			return ((HMIProjectModel)a).PrinterInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUsePrint(object a)
		{
			return ((PrinterModel)a).IsUsePrint;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsFtp(object a)
		{
			return ((HMIProjectModel)a).IsFtp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceName(object a)
		{
			return ((DeviceRegisters)a).qvwFydyFoH();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFtpPassword(object a)
		{
			return ((HMIProjectModel)a).FtpPassword;
		}

		/// <summary>
		/// Indexes the string directly, so b must lie from 0 to GetLength(a) - 1 or
		/// IndexOutOfRangeException is thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static char GetCharAt(object a, int b)
		{
			return ((string)a)[b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object a)
		{
			return ((string)a).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetKeyboardInfo(object a)
		{
			return ((HMIProjectModel)a).KeyboardInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUseKeyBoard(object a)
		{
			return ((KeyboardModel)a).IsUseKeyBoard;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUseMapping(object a)
		{
			return ((KeyboardModel)a).IsUseMapping;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyPropertyChange(object a, object b)
		{
			((DeviceRegisters)a).YM3FpZmrSg((PropertyApplier)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDefaultScreenCapture(object a)
		{
			return ((ExtendedPropertyModel)a).IsDefaultScreenCapture;
		}

		/// <summary>
		/// Both location helpers hand the frame to a method on a DataBlockPartException instance. A
		/// frame of the wrong type throws InvalidCastException before that method is reached.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddTabItemLocation(object a, object b)
		{
			((DataBlockPartException)a).D65D0NwHKj((TabItemLocationFrame)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddIdentityLocation(object a, object b)
		{
			((DataBlockPartException)a).BZeDZj5rQv((IdentityLocationFrame)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUseLan(object a)
		{
			return ((HMIProjectModel)a).UseLan;
		}
	}
}
