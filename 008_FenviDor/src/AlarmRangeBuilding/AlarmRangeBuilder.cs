/*
 * Builds an AlarmRange from a numeric-limit object by setting its flag bits, turning the minimum
 * and maximum limits into variables of the requested data type, and adding a brush and flash time
 * for each overflow side that is enabled. The limit addresses are retyped through SetDataType
 * before each conversion, so each address already carries the target type when the converter
 * receives it. Every helper takes object and casts it to a concrete type, so an argument of the
 * wrong type throws InvalidCastException at that cast.
 */
using DeviceHosting;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Common.Variable;
using System.Runtime.CompilerServices;

namespace AlarmRangeBuilding
{
	internal static class AlarmRangeBuilder
	{
		/// <summary>
		/// Each call to GetServices and its getters reads the container again, and the same min or
		/// max limit is passed both to retyping and to conversion.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static AlarmRange CreateAlarmRange(this object numericLimit, object context, DataType dataType = (DataType)3)
		{
			AlarmRange alarmRange = new AlarmRange();
			ApplyAlarmFlags(numericLimit, alarmRange);
			SetDataType(GetVariable(GetMinLimit(numericLimit)), dataType);
			alarmRange._lower = (Var)CreateVariable(GetMinLimit(numericLimit), dataType, GetSourceValue(GetServices(context)), GetSourceAddress(GetServices(context)), GetSourceUnit(GetServices(context)), GetSourceFormat(GetServices(context)), GetSourceTag(GetServices(context)));
			SetDataType(GetVariable(GetMaxLimit(numericLimit)), dataType);
			alarmRange._upper = (Var)CreateVariable(GetMaxLimit(numericLimit), dataType, GetSourceValue(GetServices(context)), GetSourceAddress(GetServices(context)), GetSourceUnit(GetServices(context)), GetSourceFormat(GetServices(context)), GetSourceTag(GetServices(context)));
			// The object returned by GetSourceAddress is cast to IReadonlyDeviceService to reach
			// the local device, whose ColorBits width is used for every color conversion below.
			ILocalDevice localDevice = (ILocalDevice)GetLocalDevice8(GetSourceAddress(GetServices(context)));
			if (HasOverflowMinValue(numericLimit))
			{
				// Background and pattern get the same converted color, with _flag set to 1; if min
				// overflow is off, _lowBrh keeps whatever the AlarmRange constructor gave it.
				alarmRange._lowBrh = new TBrush
				{
					_flag = 1u,
					_bk = ToColorValue(GetOverflowMinColor(numericLimit), GetColorBits(localDevice), IsBuildReady(GetBuildService())),
					_pat = ToColorValue(GetOverflowMinColor(numericLimit), GetColorBits(localDevice), IsBuildReady(GetBuildService()))
				};
			}
			if (HasOverflowMaxValue(numericLimit))
			{
				alarmRange._upBrh = new TBrush
				{
					_flag = 1u,
					_bk = ToColorValue(GetOverflowMaxColor(numericLimit), GetColorBits(localDevice), IsBuildReady(GetBuildService())),
					_pat = ToColorValue(GetOverflowMaxColor(numericLimit), GetColorBits(localDevice), IsBuildReady(GetBuildService()))
				};
			}
			// A flash time of 5 is set only on sides whose overflow is enabled, and the blink bits
			// set earlier are separate from it.
			if (HasOverflowMinValue(numericLimit))
			{
				alarmRange._tmLowFlsh = 5u;
			}
			if (HasOverflowMaxValue(numericLimit))
			{
				alarmRange._tmUpFlsh = 5u;
			}
			return alarmRange;
		}

		/// <summary>
		/// Returns at once when the address is null or has no DataType, and in both cases the new
		/// type is not stored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void UpdateDataType(object address, DataType dataType)
		{
			if (address == null)
			{
				return;
			}
			DataType? currentType = ((AddressData)address).DataType;
			if (!currentType.HasValue)
			{
				return;
			}
			bool wasDoubleWord = IsDoubleWordType(currentType.Value);
			bool isDoubleWord = IsDoubleWordType(dataType);
			// Word counts change only when the old and new types differ in being double-word.
			// Widening doubles them (3 becomes 6), and narrowing halves them rounding up (3 gives
			// 1 + 1 = 2).
			if (wasDoubleWord ^ isDoubleWord)
			{
				if (isDoubleWord)
				{
					SetOccupiedWord(address, GetOccupiedWord(address) * 2);
					SetAddressLength(address, GetAddressLength(address) * 2);
				}
				else
				{
					SetOccupiedWord(address, GetOccupiedWord(address) / 2 + GetOccupiedWord(address) % 2);
					SetAddressLength(address, GetAddressLength(address) / 2 + GetAddressLength(address) % 2);
				}
			}
			((AddressData)address).DataType = dataType;
		}

		/// <summary>
		/// Maps min value to bit 2, min blink to bit 0, max value to bit 3 and max blink to bit 1.
		/// Bits are only turned on, never cleared, so bits already set in _flag stay set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetAlarmFlags(object numericLimit, object range)
		{
			AlarmRange alarmRange = (AlarmRange)range;
			if (HasOverflowMinValue(numericLimit))
			{
				BitHelper.SetBitOn(ref alarmRange._flag, 2);
			}
			if (HasOverflowMinBlink(numericLimit))
			{
				BitHelper.SetBitOn(ref alarmRange._flag, 0);
			}
			if (HasOverflowMaxValue(numericLimit))
			{
				BitHelper.SetBitOn(ref alarmRange._flag, 3);
			}
			if (HasOverflowMaxBlink(numericLimit))
			{
				BitHelper.SetBitOn(ref alarmRange._flag, 1);
			}
		}

		/// <summary>
		/// Only forwards to SetAlarmFlags, which receives the same range object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyAlarmFlags(object numericLimit, object range)
		{
			SetAlarmFlags(numericLimit, range);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMinLimit(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).MinLimit;
		}

		/// <summary>
		/// Reads the address inside a limit's VariableData, and that address is the object
		/// SetDataType retypes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVariable(object variableData)
		{
			return ((VariableData)variableData).Variable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDataType(object address, DataType dataType)
		{
			UpdateDataType(address, dataType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object context)
		{
			return ((BuildContexts.BuildContext)context).Services;
		}

		/// <summary>
		/// Each getter here calls a different StudioServiceContainer accessor, and CreateVariable
		/// passes their results on in this same order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceValue(object services)
		{
			return ((StudioServiceContainer)services).GetTempStore();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceAddress(object services)
		{
			return ((StudioServiceContainer)services).GetHmiProjectBuilder();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceUnit(object services)
		{
			return ((StudioServiceContainer)services).GetAddressLabelService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceFormat(object services)
		{
			return ((StudioServiceContainer)services).PPgnCCAGGI();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceTag(object services)
		{
			return ((StudioServiceContainer)services).GetTagLibraryUpdater();
		}

		/// <summary>
		/// Delegates to ConvertAddressValue, whose result CreateAlarmRange casts to Var.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVariable(object limit, DataType dataType, object value, object address, object unit, object format, object tag)
		{
			return VariableValueConversion.VariableConverter.ConvertAddressValue(limit, dataType, value, address, unit, format, tag);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMaxLimit(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).MaxLimit;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocalDevice8(object deviceService)
		{
			return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasOverflowMinValue(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).OverflowMinValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOverflowMinColor(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).OverflowMinColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetColorBits(object localDevice)
		{
			return ((ILocalDevice)localDevice).ColorBits;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBuildService()
		{
			return BuildService.Instance;
		}

		/// <summary>
		/// Reports whether the current model uses BGR order, and ToColorValue passes this as its
		/// useBgr argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBuildReady(object buildService)
		{
			return ((BuildService)buildService).UseBgrForCurrentModel();
		}

		/// <summary>
		/// The color object must be a string, since it is cast to string before ColorHelper.ToColor
		/// packs it into a uint for the given bit width.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToColorValue(object color, int colorBits, bool useBgr)
		{
			return ColorHelper.ToColor((string)color, colorBits, useBgr);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasOverflowMaxValue(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).OverflowMaxValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOverflowMaxColor(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).OverflowMaxColor;
		}

		/// <summary>
		/// Delegates to AddressRawData, and UpdateDataType calls it for both the old and the new
		/// type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDoubleWordType(DataType dataType)
		{
			return AddressRawData.IsDoubleWordType(dataType);
		}

		/// <summary>
		/// These accessors read and write OccupiedWord and AddressLength, which UpdateDataType
		/// scales together so the two always change by the same rule.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetOccupiedWord(object address)
		{
			return ((AddressData)address).OccupiedWord;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetOccupiedWord(object address, int value)
		{
			((AddressData)address).OccupiedWord = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetAddressLength(object address)
		{
			return ((AddressData)address).AddressLength;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAddressLength(object address, int value)
		{
			((AddressData)address).AddressLength = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasOverflowMinBlink(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).OverflowMinBlink;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasOverflowMaxBlink(object numericLimit)
		{
			return ((NumericLimitData)numericLimit).OverflowMaxBlink;
		}
	}
}
