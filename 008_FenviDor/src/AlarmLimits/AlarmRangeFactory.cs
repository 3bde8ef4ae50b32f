/*
 * Builds an alarm range record from a numeric limit model and a build context, for the HMI build
 * output. BuildAlarmRange sets the range's flag bits, converts the minimum and maximum limit
 * variables to the requested data type, and turns each into a build variable using services
 * resolved from the context. It then adds an overflow brush and a flash value for each side whose
 * overflow colouring is enabled. UpdateDataType mutates the shared address object in place, so it
 * must run before that address is converted. The small helpers each cast an object argument to one
 * model or service type and read or write one member.
 */
using FenviDor.Hmi.Device;
using System;

namespace AlarmLimits
{
    /// <summary>
    /// Every helper takes and returns object and casts at the point of use, so passing the wrong
    /// model type fails with an InvalidCastException at run time rather than at compile time.
    /// </summary>
    static class AlarmRangeFactory
    {
        /// <summary>
        /// An extension on any object, but limit must be a NumericLimitData and context an
        /// IBuildContext whose Services is an HmiServiceContainer. The data type defaults to Float,
        /// and both bounds are converted with the same type. The order matters: flags first, then
        /// each bound's address is retyped before it is converted, then the local device is read
        /// for colour conversion. Brushes and flash values stay at their defaults for any side
        /// whose overflow value flag is off.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.AlarmRange BuildAlarmRange(this object limit, object context, FenviDor.Hmi.DataType dataType = FenviDor.Hmi.DataType.Float)
        {
            FenviDor.Build.Common.Structs.AlarmRange range = new FenviDor.Build.Common.Structs.AlarmRange();
            FenviDor.Hmi.Device.ILocalDevice localDevice = default;
            // Fills range._flag from the four overflow switches before any other field is touched.
            ApplyAlarmFlags(limit, ref range);

            // Retypes the min limit's address before CreateVar, so the address reachable from the
            // limit already carries the new type and its adjusted word counts when it is
            // converted. Swapping these two calls would convert the old type.
            ChangeDataType(GetVariable(GetMinLimit(limit)), dataType);
            // The service container is fetched again for each argument. The five services are
            // passed in a fixed order that CreateVar forwards unchanged to the converter.
            range._lower = (FenviDor.Build.Common.Structs.Var)CreateVar(GetMinLimit(limit), dataType, ResolveDataSource(GetServices(context)), ResolveSecondaryData(GetServices(context)), ResolveLimitSource(GetServices(context)), ResolveUnitSource(GetServices(context)), ResolveColorSource(GetServices(context)));
            ChangeDataType(GetVariable(GetMaxLimit(limit)), dataType);
            range._upper = (FenviDor.Build.Common.Structs.Var)CreateVar(GetMaxLimit(limit), dataType, ResolveDataSource(GetServices(context)), ResolveSecondaryData(GetServices(context)), ResolveLimitSource(GetServices(context)), ResolveUnitSource(GetServices(context)), ResolveColorSource(GetServices(context)));

            // The project service returned by the container is read as a device service to get the
            // local device. Only its colour bit depth is used below.
            localDevice = ((FenviDor.Hmi.Device.ILocalDevice)ReadLocalDevice(ResolveSecondaryData(GetServices(context))));

            // The low-side brush uses one overflow colour for both background and pattern. The
            // colour is encoded for the device's colour depth, and BGR order is used when the
            // build service asks for it for the current model.
            if (GetOverflowMinValue(limit))
            {
                range._lowBrh = new FenviDor.Build.Common.Structs.TBrush()
                {
                    _flag = 1,
                    _bk = ToColorValue(GetOverflowMinColor(limit), GetColorBits(localDevice), CheckBuildServiceFlag(GetBuildService())),
                    _pat = ToColorValue(GetOverflowMinColor(limit), GetColorBits(localDevice), CheckBuildServiceFlag(GetBuildService()))
                };
            }
            // The high-side brush mirrors the low side, using the max overflow colour.
            if (GetOverflowMaxValue(limit))
            {
                range._upBrh = new FenviDor.Build.Common.Structs.TBrush()
                {
                    _flag = 1,
                    _bk = ToColorValue(GetOverflowMaxColor(limit), GetColorBits(localDevice), CheckBuildServiceFlag(GetBuildService())),
                    _pat = ToColorValue(GetOverflowMaxColor(limit), GetColorBits(localDevice), CheckBuildServiceFlag(GetBuildService()))
                };
            }
            // The flash value of 5 is written only when the matching overflow value flag is on.
            // Otherwise it stays at the struct default.
            if (GetOverflowMinValue(limit))
            {
                range._tmLowFlsh = 5;
            }
            if (GetOverflowMaxValue(limit))
            {
                range._tmUpFlsh = 5;
            }
            return range;
        }
        /// <summary>
        /// Changes an address's data type and rescales its word counts when the change crosses
        /// between single-word and double-word types. Only the crossing doubles or halves the
        /// counts. A change within the same word-size class replaces only the DataType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void UpdateDataType(object variable, FenviDor.Hmi.DataType dataType)
        {
            System.Nullable<FenviDor.Hmi.DataType> current = default;
            bool toDoubleWord = default;
            // With no address there is nothing to retype, so a null variable is ignored.
            if (variable == null)
                return;
            current = ((FenviDor.Hmi.Models.Address.AddressData)variable).DataType;
            // If the address has no current type, the method returns without assigning the new
            // type either.
            if (!current.HasValue)
                return;

            // The XOR is true only when exactly one of the old and new types is double-word. The
            // assignment inside it also records the direction of the change for the branch below.
            if (IsDoubleWordType(current.Value) ^ (toDoubleWord = IsDoubleWordType(dataType)))
            {
                if (toDoubleWord)
                {
                    // Going from single-word to double-word doubles both counts, for example an
                    // OccupiedWord of 3 becomes 6.
                    SetOccupiedWord(variable, GetOccupiedWord(variable) * 2);
                    SetAddressLength(variable, GetAddressLength(variable) * 2);
                }
                else
                {
                    // Halving rounds up, so an odd count is not lost. For example, 3 becomes 3/2 +
                    // 3%2 = 1 + 1 = 2, and 1 becomes 0 + 1 = 1.
                    SetOccupiedWord(variable, GetOccupiedWord(variable) / 2 + GetOccupiedWord(variable) % 2);
                    SetAddressLength(variable, GetAddressLength(variable) / 2 + GetAddressLength(variable) % 2);
                }
            }
            ((FenviDor.Hmi.Models.Address.AddressData)variable).DataType = new System.Nullable<FenviDor.Hmi.DataType>(dataType);
        }
        /// <summary>
        /// Maps the four overflow switches to flag bit indexes: min value to 2, min blink to 0, max
        /// value to 3, max blink to 1. Bits are only set, never cleared, so the result depends on
        /// the range's initial flag, which BuildAlarmRange passes in as a fresh struct.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetAlarmFlags(object limit, ref FenviDor.Build.Common.Structs.AlarmRange range)
        {
            if (GetOverflowMinValue(limit))
            {
                Torvoto.BitHelper.SetBitOn(ref range._flag, 2);
            }
            if (GetOverflowMinBlink(limit))
            {
                Torvoto.BitHelper.SetBitOn(ref range._flag, 0);
            }
            if (GetOverflowMaxValue(limit))
            {
                Torvoto.BitHelper.SetBitOn(ref range._flag, 3);
            }
            if (GetOverflowMaxBlink(limit))
            {
                Torvoto.BitHelper.SetBitOn(ref range._flag, 1);
            }
        }
        /// <summary>
        /// Passes the range by ref so the flag bits land in the caller's struct rather than in a
        /// copy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyAlarmFlags(object limit, ref FenviDor.Build.Common.Structs.AlarmRange range)
        {
            SetAlarmFlags(limit, ref range);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinLimit(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).MinLimit;
        }
        /// <summary>
        /// Reads the Variable member of a VariableData. Here it receives a limit bound, so that
        /// bound is expected to be a VariableData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariable(object variableData)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Variable.VariableData)(variableData)).Variable;
        }
        /// <summary>
        /// Kept separate from UpdateDataType so callers can retype an address without reaching the
        /// private method directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ChangeDataType(object variable, FenviDor.Hmi.DataType dataType)
        {
            UpdateDataType(variable, dataType);
        }
        /// <summary>
        /// Called once for each service lookup, so each lookup reads Services from the context
        /// again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.IBuildContext)(context)).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveDataSource(object services)
        {
            return ((BuildServices.HmiServiceContainer)(services)).RegisterTableService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveSecondaryData(object services)
        {
            return ((BuildServices.HmiServiceContainer)(services)).HmiProjectService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLimitSource(object services)
        {
            return ((BuildServices.HmiServiceContainer)(services)).AddressLabelService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveUnitSource(object services)
        {
            return ((BuildServices.HmiServiceContainer)(services)).DeviceTagLibraryService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveColorSource(object services)
        {
            return ((BuildServices.HmiServiceContainer)(services)).SessionCache();
        }
        /// <summary>
        /// Forwards every argument unchanged to the address-variable converter. The returned object
        /// is cast to the build Var struct by the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVar(object variableData, FenviDor.Hmi.DataType dataType, object dataSource, object secondaryData, object limitSource, object unitSource, object colorSource)
        {
            return VariableValueConversion.VariableConverter.ConvertAddressVariable(variableData, dataType, dataSource, secondaryData, limitSource, unitSource, colorSource);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaxLimit(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).MaxLimit;
        }
        /// <summary>
        /// Requires the passed service to implement IReadonlyDeviceService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadLocalDevice(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)(deviceService)).GetLocalDevice();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetOverflowMinValue(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).OverflowMinValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOverflowMinColor(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).OverflowMinColor;
        }
        /// <summary>
        /// The colour depth of the local device, which decides how ToColorValue packs a colour.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object localDevice)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)(localDevice)).ColorBits;
        }
        /// <summary>
        /// Reads the build service's static Instance on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildService()
        {
            return FenviDor.Build.BuildService.Instance;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckBuildServiceFlag(object buildService)
        {
            return ((FenviDor.Build.BuildService)(buildService)).UseBgrForCurrentModel();
        }
        /// <summary>
        /// The colour is expected to be a string. The third argument chooses BGR byte order when
        /// true, as set by CheckBuildServiceFlag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object color, int colorBits, bool flag)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((string)(color), colorBits, flag);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetOverflowMaxValue(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).OverflowMaxValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOverflowMaxColor(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).OverflowMaxColor;
        }
        /// <summary>
        /// Delegates the single-word or double-word decision to AddressRawData, so UpdateDataType
        /// and the address model classify types the same way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDoubleWordType(FenviDor.Hmi.DataType dataType)
        {
            return FenviDor.Hmi.Models.Address.AddressRawData.IsDoubleWordType(dataType);
        }
        /// <summary>
        /// OccupiedWord and AddressLength are read and written through these accessors, and
        /// UpdateDataType always rescales the two of them together.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetOccupiedWord(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)(address)).OccupiedWord;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetOccupiedWord(object address, int value)
        {
            ((FenviDor.Hmi.Models.Address.AddressData)(address)).OccupiedWord = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAddressLength(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)(address)).AddressLength;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressLength(object address, int value)
        {
            ((FenviDor.Hmi.Models.Address.AddressData)(address)).AddressLength = value;
        }
        /// <summary>
        /// The blink switches only set flag bits 0 and 1. Unlike the value switches, they create no
        /// brush or flash value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetOverflowMinBlink(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).OverflowMinBlink;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetOverflowMaxBlink(object limit)
        {
            return ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData)(limit)).OverflowMaxBlink;
        }
    }
}
