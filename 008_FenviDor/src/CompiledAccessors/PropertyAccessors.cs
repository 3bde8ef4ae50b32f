/*
 * Builds the HMI system segment (SysSeg) from a build context. Build first caches several model
 * objects from the context's services into fields, then calls a fixed sequence of helpers that
 * each write into the same segment and set flag bits, and returns the finished segment. The
 * helpers read the cached fields rather than parameters, so they only work after Build has filled
 * them. SetGlobHmiParams picks the project id and OEM fields, and ApplyRcpFlags sets most `_flag2`
 * bits and the RcpSeg. Failures inside the build are rethrown as LocatedBuildException carrying a
 * location in the configuration tree.
 */
using System;
using System.Collections.Generic;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;

namespace CompiledAccessors
{
    #pragma warning disable 1591
    
    /// <summary>
    /// 产生HMI配置程序段
    /// </summary>
    internal partial class PropertyAccessors
    {
        #region Fields

        /// <summary>
        /// Resolves the "${res:...}" strings used in progress messages. The constructor rejects
        /// null, so Build can use it without further checks.
        /// </summary>
        [NotNull]
        private readonly IStringParser _stringParser;

        /// <summary>
        /// Holds the context passed to the latest Build as an object. SetGlobHmiParams casts it
        /// back to read CurrentSubCPUIndex.
        /// </summary>
        private object BuildContext;

        /// <summary>
        /// Global configuration read from the model holder. Build casts it to GlobalConfigModel,
        /// and ApplyRcpFlags reads display and clock options from it.
        /// </summary>
        private object GlobalConfig;

        /// <summary>
        /// Read from the model holder. It is queried for trial, screen capture and history save
        /// settings, and is cast to ExtendedPropertyModel for ApplyDisplayPictures.
        /// </summary>
        private object ExtendedProperty;

        /// <summary>
        /// Model obtained through GetModel from the services. Printer, FTP, keyboard, GPRS, local
        /// connection and project id settings are all read from it.
        /// </summary>
        private object keyboardSource;

        /// <summary>
        /// Supplies the command operation address and its enable flag.
        /// </summary>
        private object CommandTarget;

        private Dictionary<string, IHmiWindowModel> WindowModels = new Dictionary<string, IHmiWindowModel>();

        private List<IGraphicModel> GraphicModels;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessors"/> class.
        /// </summary>
        /// <param name="stringParser">The string parser.</param>
        /// <exception cref="System.ArgumentNullException">stringParser</exception>
        public PropertyAccessors([NotNull]IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            _stringParser = stringParser;
        }

        #endregion

        #region Implement ISegBuilder
        
        /// <summary>
        /// Builds the specified context.
        /// </summary>
        /// <param name="buildContext">The context.</param>
        /// <returns></returns>
        [NotNull]
        public SysSeg Build([NotNull]BuildContexts.BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // These fields must be filled before any helper runs. They are assigned outside the
            // try block, so a failure here propagates without a located exception.
            BuildContext = buildContext;
            var context = (ModelHosting.ModelHolder)ReadModelId(GetServices(BuildContext));
            GlobalConfig = GetGlobal(context);
            ExtendedProperty = GetUpchvValue(context);
            keyboardSource = GetModel(GetBzValue(GetServices(BuildContext)));
            CommandTarget = GetLiVhValue(context);

            // Registers the first progress message, built from the window title resource, before
            // any segment work starts.
            RegisterServiceName(buildContext, FormatString(ParseWithStringParser(_stringParser, "${res:Build_BuildingMessage}"), ParseWithStringParser(_stringParser, "${res:FenviDor.HMI.HMIConfiguration.WindowTitle}")));
            try
            {
                // The holder keeps the segment so that ApplyStrTab, bound as a delegate near the
                // end, writes string tables into this same SysSeg.
                var segmentHolder = new SegmentHolder();
                segmentHolder.Segment = new SysSeg();
                var sysSeg = segmentHolder.Segment;
                ApplyAdminPassword(sysSeg);
                ApplyProtectionSettings(sysSeg);
                ApplyInstalmentSettings(sysSeg);
                ApplyProtectedPassword(sysSeg);
                ApplyUserPasswordHash(sysSeg);
                ApplyDeveloperPasswordHash(sysSeg);
                ApplyGlobalDisplaySettings(sysSeg);
                ApplyDisplayOptions(sysSeg);
                ApplyStartupOptions(sysSeg);
                WriteDropDownWindow(sysSeg);
                WriteNetworkAccess(sysSeg);
                WriteClockSource(sysSeg);
                WriteAudioSettings(sysSeg);
                var globalConfig = (GlobalConfigModel)GlobalConfig;
                // Scroll bar width is optional. When it is null, the segment keeps its default
                // width.
                if (globalConfig.ScrollBarWidth != null)
                {
                    sysSeg._scrollBarWidth = (ushort)globalConfig.ScrollBarWidth;
                }

                WriteDisplaySettings(sysSeg);
                // Stores the build id of the root window, looked up with index 0.
                sysSeg._comWinNo = GetWindowBuildIdOf(ReadV6Value(GetServices(BuildContext)), WindowType.RootWindow, 0);

                // Switches the progress message to the HMI settings node. Here the resources are
                // resolved through ParseCoreString rather than `_stringParser`.
                RegisterServiceName(BuildContext, FormatString(ParseCoreString("${res:Build_BuildingMessage}"), ParseCoreString("${res:FenviDor.Project.HMISettingNodeName}")));

                ApplyNetworkSettings(sysSeg);

                // The trial value is only combined from the services when the trial function is
                // enabled. Otherwise SetPreUse is not called.
                if (IsTrialFunEnabled(ExtendedProperty))
                {
                    SetPreUse(sysSeg, InvokeValueCombiner(ExtendedProperty, GetSecondaryValue(GetServices(BuildContext)), ReadV6Value(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)), GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(buildContext)), GetD2Value(GetServices(buildContext))));
                }

                sysSeg._colorBits = (byte)GetAdjustedColor(keyboardSource);
                // Build service readiness is also checked in ApplyRcpFlags, where it sets bit 1 of
                // `_flag2`.
                if (IsBuildServiceReady(GetBuildServiceInstance()))
                {
                    BitHelper.SetBitOn(ref sysSeg._flag, 29);
                }

                if (IsGprsEnabled(keyboardSource))
                {
                    BitHelper.SetBitOn(ref sysSeg._flag, 30);
                }

                // The printer port is written only when printing is used, right after bit 28 is
                // set.
                if (IsPrintUsed(GetPrinterInfo(keyboardSource)))
                {
                    BitHelper.SetBitOn(ref sysSeg._flag, 28);
                    ApplyPrinterPort(sysSeg);
                }

                if (IsFtpEnabled(keyboardSource))
                {
                    BitHelper.SetBitOn(ref sysSeg._flag, 27);
                    // Copies the FTP password character by character into the segment's password
                    // array. The array must be at least as long as the password.
                    for (var index = 0; index < GetStringLength(GetFtpPassword(keyboardSource)); index++)
                    {
                        ((char[])GetFtpPswd(sysSeg))[index] = GetCharAt(GetFtpPassword(keyboardSource), index);
                    }
                }

                // A key map is created only when both the keyboard and key mapping are used. The
                // fresh KeyMapTab is installed before ApplyKeyboardLayout runs.
                if (IsKeyboardUsed(GetKeyboardInfo(keyboardSource)) && IsKeyMappingUsed(GetKeyboardInfo(keyboardSource)))
                {
                    SetKeyMap(sysSeg, new KeyMapTab());
                    BitHelper.SetBitOn(ref sysSeg._flag, 26);
                    ApplyKeyboardLayout(sysSeg);
                }

                if (IsDefaultScreenCaptureOn(ExtendedProperty))
                {
                    BitHelper.SetBitOn(ref sysSeg._res2, 3);
                }

                // Any nonzero FLink value sets bit 7 of `_res2`.
                if (GetFLink(keyboardSource) != 0)
                {
                    BitHelper.SetBitOn(ref sysSeg._res2, 7);
                }

                WriteLogEntry(sysSeg);
                SetMainWindowNo(sysSeg);
                // Any failure while writing watch addresses is rethrown pointing at the watch
                // address table. The outer catch passes located exceptions through, so this
                // location is kept instead of being replaced by the Global one.
                try
                {
                    WriteWatchAddresses(sysSeg, buildContext);
                }
                catch
                {
                    var watchException = new BuildErrors.LocatedBuildException();
                    AddIdentityLocation(watchException, RootLocationTable.WatchAddressTable);
                    throw watchException;
                }
                
                WriteLanAddress(sysSeg);
                ApplyDisplayPictures(sysSeg, buildContext, (ExtendedPropertyModel)ExtendedProperty);
                WriteMailConfig(sysSeg, buildContext);
                ApplyRcpFlags(sysSeg);
                SetGlobHmiParams(sysSeg);

                // The command variable is only built when an address exists. Otherwise `_set._cmd`
                // keeps its default.
                if (GetCommandOperationAddress(CommandTarget) != null)
                {
                    sysSeg._set._cmd = (Var)InvokeValueFactory(GetCommandOperationAddress(CommandTarget), GetSecondaryValue(GetServices(buildContext)), GetBzValue(GetServices(buildContext)), GetWlValue(GetServices(buildContext)), GetPpValue(GetServices(buildContext)), GetD2Value(GetServices(buildContext)));
                }

                ((Contracts.AddressParser)GetSvValue(GetServices(buildContext))).ForEachStringTable(new Action<StrTab>(segmentHolder.ApplyStrTab));
                // Bit 16 of `_flag2` is set last, after every other part has been written.
                BitHelper.SetBitOn(ref sysSeg._flag2, 16);
                return sysSeg;
            }
            catch (Exception ex)
            {
                // Exceptions that already carry a location are rethrown with `throw;`, which keeps
                // their original stack trace.
                if (ex is BuildErrors.LocatedBuildException)
                {
                    throw;
                }

                // Any other failure becomes a located exception on the Global tab under
                // Configurations.
                var buildException = new BuildErrors.LocatedBuildException();
                AddTabItemLocation(buildException, HmiConfigurationLocationTable.Global);
                AddIdentityLocation(buildException, RootLocationTable.Configurations);
                throw buildException;
            }
        }

        #endregion

        #region CaseableSegmentBuilder

        /// <summary>
        /// Chooses the project id. In build mode 2 with a compatible model, the first sub-CPU's id
        /// is used. Otherwise, with CurrentSubCPUIndex 2 and three sub-CPUs the id comes from
        /// SubCPUs[2], and with only two it falls back to SubCPUs[0]. With no index or no sub-CPUs,
        /// the HMI project id is kept.
        /// </summary>
        private void SetGlobHmiParams(SysSeg sysSeg)
        {
            BitHelper.SetBitOn(ref sysSeg._flag2, 7);
            int pid = GetHmiProjectId(keyboardSource);
            if (FsProjectService.ProjectBuildModeId == 2 && FsProjectService.IsProjectCompatibleModel)
            {
                var hmiInfo = GetCurrentHmiInfo();
                var hmiConfig = hmiInfo != null ? (HMIConfig)GetHmiConfig(hmiInfo) : null;
                if (hmiConfig != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
                {
                    pid = GetSubId(hmiConfig.SubCPUs[0]);
                }
            }
            else
            {
                int? subCpuIndex = ((BuildContexts.BuildContext)BuildContext).CurrentSubCPUIndex;
                if (subCpuIndex.HasValue)
                {
                    var hmiInfo = GetCurrentHmiInfo();
                    var hmiConfig = hmiInfo != null ? (HMIConfig)GetHmiConfig(hmiInfo) : null;
                    if (hmiConfig != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
                    {
                        if (GetSubCpuCount(hmiConfig.SubCPUs) > subCpuIndex.Value)
                        {
                            pid = GetSubId(hmiConfig.SubCPUs[subCpuIndex.Value]);
                        }
                        else
                        {
                            pid = GetSubId(hmiConfig.SubCPUs[0]);
                        }
                    }
                }
            }

            // A new GlobHmiPrm instance is assigned here, so the flag bits below are set on a
            // fresh value.
            sysSeg._globHmiPrm = new GlobHmiPrm { _pid = (uint)pid };

            // OEM data is written only for OEM products whose name is not "309", "Neutral" or
            // "Offline". The name is then parsed as an integer into `_oemid`.
            if (IsOemProduct(GetProductInformation())
                && !StringEquals(GetOemName(GetProductInformation()), "309")
                && !StringEquals(GetOemName(GetProductInformation()), "Neutral")
                && !StringEquals(GetOemName(GetProductInformation()), "Offline"))
            {
                BitHelper.SetBitOn(ref sysSeg._globHmiPrm._flag, 0);
                sysSeg._globHmiPrm._oemid = (uint)ParseInt(GetOemName(GetProductInformation()));
            }

            if (IsMutualIncompatible(GetProductInformation()))
            {
                BitHelper.SetBitOn(ref sysSeg._globHmiPrm._flag, 1);
            }
        }

        /// <summary>
        /// Sets most `_flag2` bits and builds the RcpSeg from the global and extended settings.
        /// Bits 10 and 29 are set unconditionally.
        /// </summary>
        private void ApplyRcpFlags(SysSeg sysSeg)
        {
            Torvoto.Core.AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);

            if (IsClockDisabled(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 0);
            }

            if (IsBuildServiceReady(GetBuildServiceInstance()))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 1);
            }

            if (IsBacklightTurnDownEnabled(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 2);
            }

            if (IsGifAlwaysReplay(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 3);
            }

            // A new RcpSeg is created here, and bit 4 of `_flag2` is set together with it in every
            // case.
            sysSeg._rcp = new RcpSeg();
            BitHelper.SetBitOn(ref sysSeg._flag2, 4);

            if (IsSaveMediumUsed(ExtendedProperty))
            {
                BitHelper.SetBitOn(ref sysSeg._rcp._flag, 0);
                // Maps the history save target to a value passed to SetBits: InerCurrFirst 1,
                // RamplCurrFirst 0, InerFlshOnly 3, RamplOnly 2, FlashONever 4. Any other target
                // leaves the RcpSeg flag as it was.
                switch ((HistoryDataSaveTarget)GetHistorySaveTarget(ExtendedProperty))
                {
                    case HistoryDataSaveTarget.InerCurrFirst:
                        BitHelper.SetBits(ref sysSeg._rcp._flag, 1, 3, 1);
                        break;

                    case HistoryDataSaveTarget.RamplCurrFirst:
                        BitHelper.SetBits(ref sysSeg._rcp._flag, 1, 3, 0);
                        break;

                    case HistoryDataSaveTarget.InerFlshOnly:
                        BitHelper.SetBits(ref sysSeg._rcp._flag, 1, 3, 3);
                        break;

                    case HistoryDataSaveTarget.RamplOnly:
                        BitHelper.SetBits(ref sysSeg._rcp._flag, 1, 3, 2);
                        break;

                    case HistoryDataSaveTarget.FlashONever:
                        BitHelper.SetBits(ref sysSeg._rcp._flag, 1, 3, 4);
                        break;
                }
            }

            // This bit is inverted: bit 31 is set when not all rows are shown, and cleared
            // otherwise.
            if (GetIsShowAllRow(GlobalConfig))
            {
                BitHelper.SetBitOff(ref sysSeg._rcp._flag, 31);
            }
            else
            {
                BitHelper.SetBitOn(ref sysSeg._rcp._flag, 31);
            }

            if (GetIsAlwaysFocus(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 5);
            }

            // Auto time sync is flagged only when the clock source is the enum's default value.
            if (GetClockSource(GlobalConfig) == default(ClockSourceType) && GetIsAutoSyncTime(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 8);
            }

            if (GetIsDbSavedEveryDay(ExtendedProperty))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 9);
            }

            BitHelper.SetBitOn(ref sysSeg._flag2, 10);

            if (GetEthernet2Checked(GetLocalConnectionInfo(keyboardSource)))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 12);
            }

            if (GetEnableCommandOperation(CommandTarget))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 14);
            }

            // Bit 30, for the selected cursor, is also tied to UseSelectedCursor when the keyboard
            // value is shown.
            if (GetIsShowKeyboardValue(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 27);
                if (GetUseSelectedCursor(GlobalConfig))
                {
                    BitHelper.SetBitOn(ref sysSeg._flag2, 30);
                }
            }

            if (GetIsAntiAliasing(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 28);
            }

            if (GetUseSelectedCursor(GlobalConfig))
            {
                BitHelper.SetBitOn(ref sysSeg._flag2, 30);
            }

            BitHelper.SetBitOn(ref sysSeg._flag2, 29);
        }
#pragma warning restore 1591
        #endregion
    }
}
