/*
 * Builds the SysSeg system segment from the build context's configuration. Build stores the
 * context and four configuration objects, all resolved through its services, in fields. It then
 * runs a fixed sequence of Apply and Write helpers that fill the segment's fields and flag bits.
 * SetGlobalHmiParams and ApplyHistorySettings read those fields, so they only work after Build has
 * set them. Exceptions raised while the segment is being filled leave Build as LocationFrames, so
 * the failure carries an editor location.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Services;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Build.Common.Structs;
using SysSeg = FenviDor.Build.Common.Structs.SysSeg;
using BuildContexts;
using ConfigRules;
using LocationState;
using StringTables;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Held as object but set from a non-null IStringParser; Build uses it to resolve the
        /// resource placeholders in its first log message.
        /// </summary>
        private readonly object stringParser;

        /// <summary>
        /// Build context of the current Build call. It is overwritten on every call, and the
        /// helpers read it for services and the sub CPU index.
        /// </summary>
        private object Owner;

        /// <summary>
        /// Global configuration taken from the config rules; Build casts it to GlobalConfigModel
        /// when reading the scroll bar width.
        /// </summary>
        private object DataSource;

        /// <summary>
        /// Extended property settings from the config rules, passed on as ExtendedPropertyModel to
        /// ApplyComponentDisplaySettings.
        /// </summary>
        private object extendedProperty;

        /// <summary>
        /// Device model resolved from the secondary service value; source of the HMI id, printer,
        /// keyboard, FTP, GPRS and Ethernet settings.
        /// </summary>
        private object DeviceInfo;

        /// <summary>
        /// Command operation settings; an address in them leads Build to create the command
        /// variable.
        /// </summary>
        private object commandSource;

        private Dictionary<string, IHmiWindowModel> windowModels;

        private List<IGraphicModel> graphicModels;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PropertyAccessors([NotNull] IStringParser stringParser)
        {
            // A null parser is rejected here rather than failing later when Build first logs.
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            this.stringParser = stringParser;

            // 格納場所を初期化する。
            windowModels = new Dictionary<string, IHmiWindowModel>();
        }


        /// <summary>
        /// Returns the filled segment or throws. A null context gives ArgumentNullException;
        /// failures while filling give LocationFrames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public FenviDor.Build.Common.Structs.SysSeg Build([NotNull] IBuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // Must come first, because every GetServices(Owner) call below and the helpers that
            // read Owner depend on it.
            Owner = buildContext;
            // The same config rules feed DataSource, extendedProperty and commandSource.
            var configRules = (IConfigRules)GetSourceTarget(GetServices(Owner));
            DataSource = GetGlobal(configRules);
            extendedProperty = GetWrHost(configRules);
            DeviceInfo = GetModel(GetSecondaryValue(GetServices(Owner)));
            commandSource = GetDisplayFlag(configRules);

            WriteLog(buildContext, FormatString(ParseString(stringParser, "${res:Build_BuildingMessage}"), ParseString(stringParser, "${res:FenviDor.HMI.HMIConfiguration.WindowTitle}")));

            try
            {
                // The holder keeps the segment so the string table can later write its entries
                // through holder.ApplyStrTab.
                var holder = new SegmentHolder();
                holder.sysSeg = new FenviDor.Build.Common.Structs.SysSeg();
                var sys = holder.sysSeg;

                this.ApplyUploadPassword(sys);
                this.ApplyProjectProtection(sys);
                this.ApplyInstalment(sys);
                this.ApplyEncryptedPassword(sys);
                this.ApplyMd5Signature(sys);
                this.ApplyDeveloperSignature(sys);
                this.ApplyScreenSettings(sys);
                this.ApplyByteOrder(sys);
                this.ApplyInitWindow(sys);
                this.ApplyDropDownWindow(sys);
                this.ApplyNetAccess(sys);
                this.ApplyClockSource(sys);
                this.ApplyAudio(sys);

                // The width is copied only when configured; otherwise the field keeps its default.
                // The ushort cast keeps the low 16 bits, so 70000 becomes 4464.
                int? scrollBarWidth = ((GlobalConfigModel)DataSource).ScrollBarWidth;
                if (scrollBarWidth.HasValue)
                    sys._scrollBarWidth = (ushort)scrollBarWidth.Value;
                this.ApplyFocusStyle(sys);

                // The common window number is the build id of the System window with number 0.
                sys._comWinNo = LookupWindowBuildId(GetHflsValue(GetServices(Owner)), WindowType.System, 0);

                WriteLog(Owner, FormatString(ParseTemplate("${res:Build_BuildingMessage}"), ParseTemplate("${res:FenviDor.Project.HMISettingNodeName}")));

                this.ApplyIpObtainWay(sys);

                // Pre-use data is computed from the service values and stored only for trial
                // functions.
                if (IsTrialFunction(extendedProperty))
                {
                    SetPreUse(
                        sys,
                        CallServiceMethod(
                            extendedProperty,
                            GetSettingsValue(GetServices(Owner)),
                            GetHflsValue(GetServices(Owner)),
                            GetSecondaryValue(GetServices(Owner)),
                            GetVvgValue(GetServices(Owner)),
                            GetOtValue(GetServices(buildContext)),
                            GetEeValue(GetServices(buildContext))));
                }

                sys._colorBits = (byte)GetAdjustedColor(DeviceInfo);

                // The same pending-build check also decides flag2 bit 1 in ApplyHistorySettings.
                if (HasPendingBuild(GetBuildServiceInstance()))
                {
                    Torvoto.BitHelper.SetBitOn(ref sys._flag, 29);
                }

                if (IsGprsEnabled(DeviceInfo))
                {
                    Torvoto.BitHelper.SetBitOn(ref sys._flag, 30);
                }

                // The printer port is configured only when printing is used, after flag bit 28 is
                // set.
                if (IsPrintUsed(GetPrinterInfo(DeviceInfo)))
                {
                    Torvoto.BitHelper.SetBitOn(ref sys._flag, 28);
                    this.ConfigurePrinterPort(sys);
                }

                if (IsFtpEnabled(DeviceInfo))
                {
                    Torvoto.BitHelper.SetBitOn(ref sys._flag, 27);

                    // Copies the HMI FTP password char by char into the segment's password array.
                    // The array must be at least as long as the password, or the write throws and
                    // the outer catch turns the error into a LocationFrames.
                    for (int i = 0; i < GetStringLength(GetHmiFtpPassword(DeviceInfo)); i++)
                    {
                        ((char[])GetFtpPassword(sys))[i] = GetCharAt(GetHmiFtpPassword(DeviceInfo), i);
                    }
                }

                // A key map is attached only when the keyboard and key mapping are both used; it
                // is set before WriteKeyboardState runs.
                if (IsKeyboardUsed(GetKeyboardInfo(DeviceInfo)) && IsKeyMappingUsed(GetKeyboardInfo(DeviceInfo)))
                {
                    SetKeyMap(sys, new KeyMapTab());
                    Torvoto.BitHelper.SetBitOn(ref sys._flag, 26);

                    this.WriteKeyboardState(sys);
                }

                // Two bits of _res2 come from the default screen capture option and a non-zero
                // FLink value.
                if (IsDefaultScreenCapture(extendedProperty))
                    Torvoto.BitHelper.SetBitOn(ref sys._res2, 3);
                if (GetFLink(DeviceInfo) != 0)
                    Torvoto.BitHelper.SetBitOn(ref sys._res2, 7);

                this.WriteLogEntry(sys);
                this.SetMainWindow(sys);
                // Any failure while writing watch addresses is reported against the watch address
                // table. Because that error is a LocationFrames, the outer catch rethrows it
                // unchanged.
                try
                {
                    this.WriteWatchAddresses(sys, buildContext);
                }
                catch
                {
                    var watchError = new LocationFrames();
                    RegisterIdentityFrame(watchError, RootLocationTable.WatchAddressTable);
                    throw watchError;
                }
                this.WriteLanIp(sys);
                this.ApplyComponentDisplaySettings(sys, buildContext, (ExtendedPropertyModel)extendedProperty);
                this.WriteMailConfig(sys, buildContext);
                this.ApplyHistorySettings(sys);
                this.SetGlobalHmiParams(sys);

                // Without an address, _set._cmd keeps whatever value it already had.
                if (GetCommandOperationAddress(commandSource) != null)
                {
                    sys._set._cmd = (Var)CreateVar(
                        GetCommandOperationAddress(commandSource),
                        GetSettingsValue(GetServices(buildContext)),
                        GetSecondaryValue(GetServices(buildContext)),
                        GetVvgValue(GetServices(buildContext)),
                        GetOtValue(GetServices(buildContext)),
                        GetEeValue(GetServices(buildContext)));
                }

                ((IStringTable)GetXdgValue(GetServices(buildContext))).ReadEntries(holder.ApplyStrTab);

                // Set as the last step, just before the segment is returned.
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 16);
                return sys;
            }
            catch (Exception ex)
            {
                // The plain throw keeps the location frames already registered by an inner step.
                if (ex is LocationFrames)
                {
                    throw;
                }
                // Any other failure is replaced by a LocationFrames that points at the Global tab
                // of the HMI configuration and the Configurations root.
                var error = new LocationFrames();
                RegisterTabItemFrame(error, HmiConfigurationLocationTable.Global);
                RegisterIdentityFrame(error, RootLocationTable.Configurations);
                throw error;
            }
        }

        /// <summary>
        /// Chooses the process id stored in the global HMI parameters and sets the OEM and mutual
        /// incompatibility flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetGlobalHmiParams(FenviDor.Build.Common.Structs.SysSeg sys)
        {
            int pid;
            Torvoto.BitHelper.SetBitOn(ref sys._flag2, 7);
            // The device's HMI id is the default when no sub CPU case below applies.
            pid = GetHmiId(DeviceInfo);
            // In build mode 2 with a compatible model, the first sub CPU's id replaces the
            // default, whatever the current sub CPU index is.
            if (FenviDor.Project.FsProjectService.ProjectBuildModeId == 2 && FenviDor.Project.FsProjectService.IsProjectCompatibleModel)
            {
                var hmiInfo = GetCurrentHmiInfo();
                HMIConfig hmiConfig = hmiInfo != null ? (HMIConfig)GetHmiConfig(hmiInfo) : null;
                if (hmiConfig != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
                {
                    pid = GetSubId(hmiConfig.SubCPUs[0]);
                }
            }
            else if (((IBuildContext)Owner).CurrentSubCPUIndex.HasValue)
            {
                var hmiInfo = GetCurrentHmiInfo();
                HMIConfig hmiConfig = hmiInfo != null ? (HMIConfig)GetHmiConfig(hmiInfo) : null;
                if (hmiConfig != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
                {
                    int count = GetSubCpuCount(hmiConfig.SubCPUs);
                    int index = ((IBuildContext)Owner).CurrentSubCPUIndex.Value;
                    pid = count > index
                        ? GetSubId(hmiConfig.SubCPUs[index])
                        : GetSubId(hmiConfig.SubCPUs[0]);
                }
            }

            // A new GlobHmiPrm replaces any earlier one, so its flag starts at zero before the
            // bits below are set.
            sys._globHmiPrm = new GlobHmiPrm { _pid = (uint)pid };

            // OEM names "309", "Neutral" and "Offline" are excluded. Any other OEM name is parsed
            // as the numeric OEM id, so "412" gives 412.
            if (IsOem(GetProductInformation())
                && !StringEquals(GetOemName(GetProductInformation()), "309")
                && !StringEquals(GetOemName(GetProductInformation()), "Neutral")
                && !StringEquals(GetOemName(GetProductInformation()), "Offline"))
            {
                Torvoto.BitHelper.SetBitOn(ref sys._globHmiPrm._flag, 0);
                sys._globHmiPrm._oemid = (uint)ParseInt(GetOemName(GetProductInformation()));
            }
            if (IsMutualIncompatible(GetProductInformation()))
                Torvoto.BitHelper.SetBitOn(ref sys._globHmiPrm._flag, 1);
        }

        /// <summary>
        /// Sets flag2 bits from the global and extended settings and creates the recipe segment
        /// with its save target and row display bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyHistorySettings(FenviDor.Build.Common.Structs.SysSeg sys)
        {
            AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);

            if (IsClockDisabled(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 0);
            if (HasPendingBuild(GetBuildServiceInstance()))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 1);
            if (IsCloseBacklitEnabled(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 2);
            if (IsGifAlwaysReplay(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 3);

            // A fresh RcpSeg starts with a zero flag, so the save medium bits below start from a
            // known state.
            sys._rcp = new RcpSeg();
            Torvoto.BitHelper.SetBitOn(ref sys._flag2, 4);

            if (IsSaveMediumUsed(extendedProperty))
            {
                // Bit 0 marks that a save medium is used. The target index 0 to 4 (HMI, SD, USB1-3) goes into
                // the field set by SetBits. Any other target leaves that field zero, from the new
                // RcpSeg.
                Torvoto.BitHelper.SetBitOn(ref sys._rcp._flag, 0);
                FenviDor.Hmi.HistoryDataSaveTarget target = GetHistorySaveTarget(extendedProperty);
                switch (target) {
                    case FenviDor.Hmi.HistoryDataSaveTarget.HMI:
                        Torvoto.BitHelper.SetBits(ref sys._rcp._flag, 1, 3, 0);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.SD:
                        Torvoto.BitHelper.SetBits(ref sys._rcp._flag, 1, 3, 1);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.USB1:
                        Torvoto.BitHelper.SetBits(ref sys._rcp._flag, 1, 3, 2);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.USB2:
                        Torvoto.BitHelper.SetBits(ref sys._rcp._flag, 1, 3, 3);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.USB3:
                        Torvoto.BitHelper.SetBits(ref sys._rcp._flag, 1, 3, 4);
                        break;
                }
            }

            // This bit is inverted: it is cleared when all rows are shown and set otherwise.
            if (GetShowAllRow(DataSource))
                Torvoto.BitHelper.SetBitOff(ref sys._rcp._flag, 31);
            else
                Torvoto.BitHelper.SetBitOn(ref sys._rcp._flag, 31);

            if (GetAlwaysFocus(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 5);
            // Automatic time sync is flagged only when the clock source is the HMI's intrinsic
            // clock.
            if (GetClockSource(DataSource) == ClockSourceType.HMIIntrinsicClock && GetAutoSyncTime(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 8);
            if (GetDbSavedEveryDay(extendedProperty))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 9);
            // Bits 10 and 29 are set every time, whatever the configuration.
            Torvoto.BitHelper.SetBitOn(ref sys._flag2, 10);
            if (GetEthernet2Checked(GetLocalConnectionInfo(DeviceInfo)))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 12);
            if (GetEnableCommandOperation(commandSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 14);
            // The later cursor check also sets bit 30, so bit 30 follows the cursor setting
            // whether or not the keyboard is shown.
            if (GetShowKeyboardValue(DataSource))
            {
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 27);
                if (GetUseSelectedCursor(DataSource))
                    Torvoto.BitHelper.SetBitOn(ref sys._flag2, 30);
            }
            if (GetAntiAliasing(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 28);
            if (GetUseSelectedCursor(DataSource))
                Torvoto.BitHelper.SetBitOn(ref sys._flag2, 30);
            Torvoto.BitHelper.SetBitOn(ref sys._flag2, 29);
        }
	}
}
