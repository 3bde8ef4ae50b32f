/*
 * Converts a history-data display model and its channels into build structures: a statistics
 * parameter table, per-channel statistics parameters, a zoom DataCalc and an alarm range. Each
 * public extension method reads channel settings through small accessors that cast the untyped
 * argument to SimpleHistoryDataChannelModel. It reads build services through the BuildContext's
 * StudioServiceContainer. The same five services are fetched anew for every variable and passed
 * together, always in one order, to the variable builders. CreateChannelParamReferences drives
 * CreateStatChannelParam once per channel, while the zoom and alarm methods are called separately
 * per channel.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;

namespace HistoryChannelMapping
{
    /// <summary>
    /// 定義模型轉 DataCalc
    /// </summary>
    internal static class ChannelParamMapper
    {
        #region methods

        /// <summary>
        /// 歷史資料中的 Channel 轉統計參數表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static StatChnPrmOffsTab CreateChannelParamReferences(this object displayModel, object context)
        {
            // The table starts empty, so a display model whose SimpleHistoryDataChannels has no
            // entries yields a table with no References.
            StatChnPrmOffsTab table = new StatChnPrmOffsTab();

            // displayModel must be a HistoryDataChannelDisplayModel and each element a
            // SimpleHistoryDataChannelModel, otherwise the casts throw InvalidCastException.
            foreach (SimpleHistoryDataChannelModel channel in ((HistoryDataChannelDisplayModel) displayModel).SimpleHistoryDataChannels)
            {
                // One entry is added per channel in the collection's order; the boxed helper
                // returns object, so its result is cast back to StatChnPrm here.
                table.References.Add((StatChnPrm) CreateStatChannelParamBoxed(channel, context));
            }

            return table;
        }

        /// <summary>
        /// convert statistic channel
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static StatChnPrm CreateStatChannelParam(this object channel, object context)
        {
            // The int channel id is cast to uint; under C#'s default unchecked context a negative
            // id wraps, for example -1 becomes 4294967295.
            StatChnPrm param = new StatChnPrm
            {
                _iCh = (uint) GetChannelId(channel),
            };

            // When UseStatistics is false only _iCh is set, and _min, _avg and _max keep their
            // default values.
            if (GetUseStatistics(channel))
            {
                // Min, average and max are built the same way, each from its own address. Every
                // service getter re-reads context, so context must be a BuildContext whose
                // Services is a StudioServiceContainer.
                param._min = (Var) CreateVariable(GetMinAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));
                param._avg = (Var) CreateVariable(GetAvgAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));
                param._max = (Var) CreateVariable(GetMaxAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));
            }

            return param;
        }

        /// <summary>
        /// 縮放參數轉 DataCalc
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DataCalc CreateZoomDataCalc(this object channel, object context)
        {
            // After construction, _prm must already hold an object array of at least two slots.
            // Slot 0 receives the gain variable and slot 1 the offset variable, both converted
            // with the Coefficient data type rather than the channel's DataType.
            DataCalc calc = new DataCalc
            {
                _flag = 1u,
            };

            ((object[]) GetCalcParameters(calc))[0] = CreateZoomGainVariable(GetZoomGainValueType(channel), FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Coefficient, GetZoomGainConstant(channel), GetZoomGainAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));
            ((object[]) GetCalcParameters(calc))[1] = CreateZoomGainVariable(GetZoomOffsetValueType(channel), FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Coefficient, GetZoomOffsetConstant(channel), GetZoomOffsetAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));

            return calc;
        }

        /// <summary>
        /// alarm
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlarmRange CreateAlarmRange(this object channel, object context)
        {
            AlarmRange range = new AlarmRange();

            // Bits 0 and 1 of _flag are always cleared, whatever their initial value; bits 2 and 3
            // below are only ever set, never cleared.
            Torvoto.BitHelper.SetBitOff(ref range._flag, 0);
            Torvoto.BitHelper.SetBitOff(ref range._flag, 1);

            // Bit 2 follows IsLowerLowerLimit and bit 3 follows IsExceedUpperLimit; starting from
            // a zero flag, both enabled give 4 + 8 = 12.
            if (GetLowerLowerLimitFlag(channel))
            {
                Torvoto.BitHelper.SetBitOn(ref range._flag, 2);
            }

            if (GetUpperLimitExceededFlag(channel))
            {
                Torvoto.BitHelper.SetBitOn(ref range._flag, 3);
            }

            // For the Word data type _lower and _upper stay unset. Every other type builds both
            // limits with the channel's own DataType through ConvertDataTypeVar.
            if (GetDataType(channel) != FenviDor.Hmi.DataType.Word)
            {
                range._lower = (Var) CreateValueVariable(GetMinValueType(channel), GetDataType(channel), GetMinValueConstant(channel), GetMinValueAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));
                range._upper = (Var) CreateValueVariable(GetMaxValueType(channel), GetDataType(channel), GetMaxValueConstant(channel), GetMaxValueAddress(channel), GetNodeSelector(GetServices(context)), GetNodeIndex(GetServices(context)), GetNodeKind(GetServices(context)), GetNodeGroup(GetServices(context)), GetNodeRoute(GetServices(context)));
            }

            // The device comes from the value GetNodeIndex returns, which is the container's HMI
            // project builder, cast to IReadonlyDeviceService. Its ColorBits then sets the color
            // depth for both brush conversions.
            FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice) ResolveLocalDevice(GetNodeIndex(GetServices(context)));

            // The same flag as bit 2 is tested again, so a lower brush exists only when the lower
            // limit bit is set.
            if (GetLowerLowerLimitFlag(channel))
            {
                // Background and pattern both get the same converted lower-limit color, and the
                // brush _flag is fixed at 1.
                range._lowBrh = new TBrush
                {
                    _flag = 1u,
                    _bk = ToColorValue(GetLowerLimitColor(channel), GetColorBits(localDevice), IsBuildServiceReady(GetBuildServiceInstance())),
                    _pat = ToColorValue(GetLowerLimitColor(channel), GetColorBits(localDevice), IsBuildServiceReady(GetBuildServiceInstance())),
                };
            }

            // Mirrors the lower case: the upper brush exists only when bit 3 was set above.
            if (GetUpperLimitExceededFlag(channel))
            {
                range._upBrh = new TBrush
                {
                    _flag = 1u,
                    _bk = ToColorValue(GetUpperLimitColor(channel), GetColorBits(localDevice), IsBuildServiceReady(GetBuildServiceInstance())),
                    _pat = ToColorValue(GetUpperLimitColor(channel), GetColorBits(localDevice), IsBuildServiceReady(GetBuildServiceInstance())),
                };
            }

            return range;
        }

        /// <summary>
        /// The runtime runs this once, before the first member access; if the initializer throws,
        /// the type fails with TypeInitializationException and stays unusable.
        /// </summary>
        static ChannelParamMapper()
        {
            InitializeStaticDependencies();
        }

        /// <summary>
        /// Wraps CreateStatChannelParam and returns its result as object, which
        /// CreateChannelParamReferences casts back to StatChnPrm.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateStatChannelParamBoxed(object channel, object context)
        {
            return CreateStatChannelParam(channel, context);
        }

        /// <summary>
        /// Every channel accessor casts its argument to SimpleHistoryDataChannelModel, so passing
        /// any other type throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetChannelId(object channel) => ((SimpleHistoryDataChannelModel) channel).ChannelId;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseStatistics(object channel) => ((SimpleHistoryDataChannelModel) channel).UseStatistics;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).MinAddress;

        /// <summary>
        /// Returns the BuildContext's Services; the five getters that follow cast it to
        /// StudioServiceContainer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context) => ((BuildContexts.BuildContext) context).Services;

        /// <summary>
        /// GetNodeSelector returns the container's temp store, the first of the five service
        /// arguments passed to each variable builder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNodeSelector(object services) => ((DeviceHosting.StudioServiceContainer) services).GetTempStore();

        /// <summary>
        /// Returns the HMI project builder; it is both the second builder argument and the object
        /// AlarmRange resolves the local device from.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNodeIndex(object services) => ((DeviceHosting.StudioServiceContainer) services).GetHmiProjectBuilder();

        /// <summary>
        /// Returns the address label service, the third builder argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNodeKind(object services) => ((DeviceHosting.StudioServiceContainer) services).GetAddressLabelService();

        /// <summary>
        /// Returns the result of PPgnCCAGGI, the fourth builder argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNodeGroup(object services) => ((DeviceHosting.StudioServiceContainer) services).PPgnCCAGGI();

        /// <summary>
        /// Returns the tag library updater, the last builder argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNodeRoute(object services) => ((DeviceHosting.StudioServiceContainer) services).GetTagLibraryUpdater();

        /// <summary>
        /// Forwards the address and the five services unchanged to
        /// RegisterAddressBuilder.lYUmE9O2fx; the caller casts the result to Var.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVariable(object address, object selector, object index, object kind, object group, object route) => VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(address, selector, index, kind, group, route);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAvgAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).AvgAddress;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaxAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).MaxAddress;

        /// <summary>
        /// Returns _prm as object. Because an array is a reference type, writes through the array
        /// cast in CreateZoomDataCalc land in the array held by calc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCalcParameters(object calc) => ((DataCalc) calc)._prm;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType GetZoomGainValueType(object channel) => ((SimpleHistoryDataChannelModel) channel).ZoomGainValueType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetZoomGainConstant(object channel) => ((SimpleHistoryDataChannelModel) channel).ZoomGainConstant;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetZoomGainAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).ZoomGainAddress;

        /// <summary>
        /// Both zoom gain and zoom offset go through this wrapper to ConvertNumericCharVar, with
        /// the value type, constant and address taken from the matching channel properties.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateZoomGainVariable(FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType valueType, FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType dataType, double constant, object address, object selector, object index, object kind, object group, object route) => ConversionHost.NumericCharBuilder.ConvertNumericCharVar(valueType, dataType, constant, address, selector, index, kind, group, route);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType GetZoomOffsetValueType(object channel) => ((SimpleHistoryDataChannelModel) channel).ZoomOffsetValueType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetZoomOffsetConstant(object channel) => ((SimpleHistoryDataChannelModel) channel).ZoomOffsetConstant;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetZoomOffsetAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).ZoomOffsetAddress;

        /// <summary>
        /// IsLowerLowerLimit drives both alarm bit 2 and the lower brush.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetLowerLowerLimitFlag(object channel) => ((SimpleHistoryDataChannelModel) channel).IsLowerLowerLimit;

        /// <summary>
        /// IsExceedUpperLimit drives both alarm bit 3 and the upper brush.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUpperLimitExceededFlag(object channel) => ((SimpleHistoryDataChannelModel) channel).IsExceedUpperLimit;

        /// <summary>
        /// The data type decides whether alarm limits are built at all (not for Word) and is passed
        /// on to ConvertDataTypeVar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType(object channel) => ((SimpleHistoryDataChannelModel) channel).DataType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType GetMinValueType(object channel) => ((SimpleHistoryDataChannelModel) channel).MinValueType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetMinValueConstant(object channel) => ((SimpleHistoryDataChannelModel) channel).MinValueConstant;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinValueAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).MinValueAddress;

        /// <summary>
        /// Unlike the zoom wrapper, this one passes the channel's own DataType instead of a fixed
        /// Coefficient type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateValueVariable(FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType valueType, FenviDor.Hmi.DataType dataType, double constant, object address, object selector, object index, object kind, object group, object route) => ConversionHost.NumericCharBuilder.ConvertDataTypeVar(valueType, dataType, constant, address, selector, index, kind, group, route);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType GetMaxValueType(object channel) => ((SimpleHistoryDataChannelModel) channel).MaxValueType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetMaxValueConstant(object channel) => ((SimpleHistoryDataChannelModel) channel).MaxValueConstant;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaxValueAddress(object channel) => ((SimpleHistoryDataChannelModel) channel).MaxValueAddress;

        /// <summary>
        /// The argument must implement IReadonlyDeviceService; the result is cast to ILocalDevice
        /// by the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object deviceService) => ((FenviDor.Hmi.Device.IReadonlyDeviceService) deviceService).GetLocalDevice();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLowerLimitColor(object channel) => ((SimpleHistoryDataChannelModel) channel).LowerLimitColor;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object localDevice) => ((FenviDor.Hmi.Device.ILocalDevice) localDevice).ColorBits;

        /// <summary>
        /// Reads the BuildService.Instance singleton on every call; each color conversion fetches
        /// it again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildServiceInstance() => FenviDor.Build.BuildService.Instance;

        /// <summary>
        /// Returns UseBgrForCurrentModel, which ToColorValue receives as its useBgr argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildServiceReady(object buildService) => ((FenviDor.Build.BuildService) buildService).UseBgrForCurrentModel();

        /// <summary>
        /// The color must be a string or null; any other object fails the cast before
        /// ColorHelper.ToColor is reached.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object color, int colorBits, bool useBgr) => Torvoto.Presentation.ColorHelper.ToColor((string) color, colorBits, useBgr);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUpperLimitColor(object channel) => ((SimpleHistoryDataChannelModel) channel).UpperLimitColor;

        /// <summary>
        /// Called only from the static constructor, so the StartupInitializer call runs once per
        /// application domain before any mapping.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStaticDependencies() => Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();

        #endregion
    }
}
