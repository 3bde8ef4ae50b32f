/*
 * Translates the project's HMI configuration into a DeviceRegisters block. Build reads the screen
 * settings, global configuration and device address model from the services in a ServiceContext
 * and keeps them in fields. It then runs a fixed series of steps that fill register fields and set
 * single flag bits. The private steps read those shared fields, so they only see valid data after
 * Build has assigned them. Watch-address items become numbered entries with a printf-style format,
 * and any failure while filling registers is rethrown as a DataBlockPartException.
 */
namespace DeviceConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using aSYtpXyPQuji2Uldr6;
    using Registers;
    using Locating2;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.WatchAddressTable;
    using OSkSGBTMiiZcAkj0y28;
    using Rdkb5TmffZR832MdeGK;
    using PropertyAppliers;
    using ScreenModels;
    using FenviDor.Hmi.Models.Configurations.GlobalConfig;

/// <summary>构建服务,用于构建 HMI 设定</summary>
internal partial class DeviceSettingsWriter
{
    /// <summary>
    /// Resolves the resource placeholders in progress messages; the constructor rejects null.
    /// </summary>
    private readonly IStringParser stringParser;

    /// <summary>
    /// Context of the current Build call; set at its start and read by the private steps to reach
    /// their services.
    /// </summary>
    private ServiceContext buildContext;

    /// <summary>
    /// Global configuration taken from the screen settings; Build casts it to GlobalConfigModel to
    /// read the scroll bar width.
    /// </summary>
    private object globalConfig;

    /// <summary>
    /// Value obtained from the screen settings through GetScreenSize; tested for the trial-function
    /// and default-screen-capture options.
    /// </summary>
    private object addressTable;

    /// <summary>
    /// Model derived from the device address; source of the color, GPRS, printer, FTP, keyboard and
    /// LAN options.
    /// </summary>
    private object dataTypeSource;

    public DeviceSettingsWriter([NotNull] IStringParser stringParser) { if (stringParser == null) throw new ArgumentNullException("stringParser"); this.stringParser = stringParser; }

    /// <summary>
    /// Each call overwrites the shared fields, so an instance serves one build at a time; a null
    /// context throws before any state changes.
    /// </summary>
    [NotNull]
    public DeviceRegisters Build([NotNull] ServiceContext buildContext)
    {
        if (buildContext == null) throw new ArgumentNullException("buildContext");
        this.buildContext = buildContext;
        ScreenSettings globalSettingModel = (ScreenSettings)GetDeviceSetting(GetServices(this.buildContext));
        this.globalConfig = GetGlobalConfig(globalSettingModel);
        this.addressTable = GetScreenSize(globalSettingModel);
        this.dataTypeSource = GetModel(GetDeviceAddress(GetServices(this.buildContext)));
        // Reports the start of the build through AddItem, with both texts resolved by the string
        // parser.
        AddItem(buildContext, FormatText(ParseValue(this.stringParser, "${res:Build_BuildingMessage}"), ParseValue(this.stringParser, "${res:FenviDor.HMI.HMIConfiguration.WindowTitle}")));
        try
        {
            // Fresh register block; the steps below write into it in order, and the later flag
            // bits are set on top of what they wrote.
            DeviceRegisters result = new DeviceRegisters();
            ApplyNetworkConfig(result);
            ApplyDisplayFlags(result);
            ApplyEncodedSetting(result);
            ApplyBacklightSettings(result);
            ApplyByteOrder(result);
            ApplyNetworkSettings(result);
            ApplyTouchPanelSettings(result);
            ApplyClockSettings(result);
            ApplyPrintSettings(result);
            // The width is optional: when absent RBIFXfGKBi keeps what earlier steps left. The
            // ushort cast keeps the low 16 bits, so 20 stays 20 but 70000 becomes 4464.
            int? scrollBarWidth = ((GlobalConfigModel)this.globalConfig).ScrollBarWidth;
            if (scrollBarWidth.HasValue)
            {
                result.RBIFXfGKBi = (ushort)scrollBarWidth.Value;
            }

            ApplyDisplaySettings(result);
            result.rYfFFHp3jy = GetWindowBuildId(GetSourceValue(GetServices(this.buildContext)));
            // Second progress message, posted once the basic registers are filled.
            AddItem(this.buildContext, FormatText(ParseString("${res:Build_BuildingMessage}"), ParseString("${res:FenviDor.Project.HMISettingNodeName}")));
            ApplyIpObtainWay(result);
            // Only with the trial-function option is the evaluated configuration applied, built
            // from the port, source, device, host and user values.
            if (IsTrialFunction(this.addressTable))
            {
                ApplyConfiguration(result, EvaluateExpression(this.addressTable, GetPortValue(GetServices(this.buildContext)), GetSourceValue(GetServices(this.buildContext)), GetDeviceAddress(GetServices(this.buildContext)), GetHostValue(GetServices(this.buildContext)), GetUserValue(GetServices(buildContext))));
            }

            // The byte cast keeps only the low 8 bits of the adjusted color.
            result.M6AFI7qDVk = (byte)GetAdjustedColor(this.dataTypeSource);
            // Bits 26 to 30 of GeuFRQq2sy each mark one optional feature; the checks are
            // independent, so several can be set together.
            if (IsReverseColor(GetLocalDevice3(GetDeviceAddress(GetServices(this.buildContext)))))
            {
                BitHelper.SetBitOn(ref result.GeuFRQq2sy, 29);
            }

            if (IsGprs(this.dataTypeSource))
            {
                BitHelper.SetBitOn(ref result.GeuFRQq2sy, 30);
            }

            if (IsUsePrint(GetPrinterInfo(this.dataTypeSource)))
            {
                // The print bit is set before the printer port is configured.
                BitHelper.SetBitOn(ref result.GeuFRQq2sy, 28);
                ConfigurePrinterPort(result);
            }

            if (IsFtp(this.dataTypeSource))
            {
                BitHelper.SetBitOn(ref result.GeuFRQq2sy, 27);
                // Copies the FTP password character by character into the array from
                // GetDeviceName; a password longer than that array throws, and the catch below
                // turns that into a DataBlockPartException.
                for (int c = 0; c < GetLength(GetFtpPassword(this.dataTypeSource)); c++)
                {
                    ((char[])GetDeviceName(result))[c] = GetCharAt(GetFtpPassword(this.dataTypeSource), c);
                }
            }

            // Mapping is written only when the keyboard is used and mapping is enabled; either
            // alone leaves bit 26 clear.
            if (IsUseKeyBoard(GetKeyboardInfo(this.dataTypeSource)) && IsUseMapping(GetKeyboardInfo(this.dataTypeSource)))
            {
                ApplyPropertyChange(result, new PropertyApplier());
                BitHelper.SetBitOn(ref result.GeuFRQq2sy, 26);
                ApplyKeyboardState(result);
            }

            if (IsDefaultScreenCapture(this.addressTable))
            {
                BitHelper.SetBitOn(ref result.yM5FTfJUfd, 3);
            }

            ApplyLoginState(result);
            UpdateSourceText(result);
            // Takes the watch table from the context passed to Build.
            BuildWatchItems(result, buildContext);
            ApplyNameSettings(result);
            ApplyComponentPicture(result, buildContext);
            return result;
        }
        catch (Exception)
        {
            // Any exception from the steps is replaced by one located at the Global tab under the
            // Configurations root.
            DataBlockPartException exception = new DataBlockPartException();
            AddTabItemLocation(exception, FenviDor.Hmi.Models.Configurations.HmiConfigurationLocationTable.Global);
            AddIdentityLocation(exception, FenviDor.Hmi.Locating.RootLocationTable.Configurations);
            throw exception;
        }
    }

    /// <summary>
    /// Only with LAN enabled: sets bit 0 of yM5FTfJUfd and stores the parsed LAN IP address in
    /// GMOFEc6EuK; otherwise both stay untouched.
    /// </summary>
    private void ApplyNameSettings(DeviceRegisters buildTempStore)
    {
        if (IsUseLan(this.dataTypeSource))
        {
            BitHelper.SetBitOn(ref buildTempStore.yM5FTfJUfd, 0);
            buildTempStore.GMOFEc6EuK = ParseIpAddress((string)GetIpAddress(GetLanInfo(this.dataTypeSource)));
        }
    }

    private void BuildWatchItems(DeviceRegisters buildTempStore, ServiceContext buildContext)
    {
        // Bit 23 is set even when the watch table is empty.
        BitHelper.SetBitOn(ref buildTempStore.GeuFRQq2sy, 23);
        // Snapshot of the watch items; each entry is added with key index plus one, so the first
        // item gets key 1.
        List<IWatchAddressItemModel> watchAddressModelList = ((IWatchAddressTableBuildService)GetWatchAddressTableService(GetServices(buildContext))).WatchAddressItems.ToList();
        for (int i = 0; i < watchAddressModelList.Count; i++)
        {
            SIfibamogphFTIcpxt8 format = new SIfibamogphFTIcpxt8 { TaJAtC7ZBX = GetItemText(watchAddressModelList[i]) };
            SetFormat(format, GetFormatSpecifier(GetDataType(watchAddressModelList[i]), IsSendToMpc(watchAddressModelList[i])));
            // Enum items get only text and format; flags and precision stay at their defaults.
            if (GetDataType(watchAddressModelList[i]) != WatchAddressDataType.Enum)
            {
                if (HasDisplayFlag(watchAddressModelList[i]))
                {
                    BitHelper.SetBitOn(ref format.w0cAgwO5aW, 2);
                }

                if (HasExtendedFlag(watchAddressModelList[i]))
                {
                    BitHelper.SetBitOn(ref format.w0cAgwO5aW, 3);
                }

                WatchAddressDataType watchType = GetDataType(watchAddressModelList[i]);
                // Signed 16 and 32-bit integers and 32-bit reals store precision plus one, so
                // precision 2 becomes 3; other types store it unchanged.
                if (watchType == WatchAddressDataType.Int16 || watchType == WatchAddressDataType.Int32 || watchType == WatchAddressDataType.Real32)
                {
                    format.B9HAods7Ic = GetPrecision(watchAddressModelList[i]) + 1u;
                }
                else
                {
                    format.B9HAods7Ic = GetPrecision(watchAddressModelList[i]);
                }
            }

            ( (TW4QQkT5vqGeRtWE3QB.LnXer8TLdAZ1uySdTT5<oO0YBO1meK47tgStE7m.iNUXFi1TCetcCXlX1wC>)buildTempStore.aKSFh9Fsid ).XpSvnPIf3n().Add(new PointEntry<oO0YBO1meK47tgStE7m.iNUXFi1TCetcCXlX1wC>((uint)( i + 1 ), new oO0YBO1meK47tgStE7m.iNUXFi1TCetcCXlX1wC
            {
                ykCAmUuvta = BuildAddress((AddressModel)GetAddress(watchAddressModelList[i]), GetPortValue(GetServices(this.buildContext)), GetDeviceAddress(GetServices(this.buildContext)), GetHostValue(GetServices(this.buildContext)), GetUserValue(GetServices(buildContext))),
                VNjAP4uQmu = format
            }));
        }
    }

    /// <summary>转换日志打印类型</summary>
    private string GetFormatSpecifier(WatchAddressDataType dataType, bool isMpc)
    {
        // Signed integers map to %d, unsigned and M8/M16 to %u, hex to %x, binary to %b and both
        // real widths to %f; Enum gives %S when the item is sent to MPC, else %s.
        switch (dataType)
        {
            case WatchAddressDataType.Int16:
                return "%d";
            case WatchAddressDataType.UInt16:
                return "%u";
            case WatchAddressDataType.Int32:
                return "%d";
            case WatchAddressDataType.UInt32:
                return "%u";
            case WatchAddressDataType.M8:
                return "%u";
            case WatchAddressDataType.M16:
                return "%u";
            case WatchAddressDataType.Hex8Bit:
                return "%x";
            case WatchAddressDataType.Hex16Bit:
                return "%x";
            case WatchAddressDataType.Binary8Bit:
                return "%b";
            case WatchAddressDataType.Binary16Bit:
                return "%b";
            case WatchAddressDataType.Real32:
                return "%f";
            case WatchAddressDataType.Real64:
                return "%f";
            case WatchAddressDataType.Enum:
                return isMpc ? "%S" : "%s";
            default:
                // An undefined value throws, which inside Build surfaces as
                // DataBlockPartException.
                throw new InvalidOperationException( "WatchAddressDataType数据异常" + dataType );
        }
    }
}
}
