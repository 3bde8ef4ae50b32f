/*
 * Copies each device driver's build outputs into the build's driver folder and, when one is given,
 * into a target folder. For every Ethernet-connected PLC that has a configuration and tags, it
 * writes a tag CSV and copies any .ag file, naming both by the PLC's driver index. After all PLCs,
 * it raises a build warning if the total tag count exceeds the HMI limit. Printer and Ethernet
 * service drivers are copied from the link directory. A missing printer or service configuration
 * is thrown as a LocationFrames that points at the device settings tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BuildContexts;
using Torvoto;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using LocationState;
using VariableTags;
using WindowMetadata;

namespace DriverPackaging
{
    internal partial class DriverPackager
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PackagePlcDrivers(IBuildContext context, DirectoryName targetDirectory)
        {
            DirectoryName buildDirectory = (DirectoryName)GetBuildDirectory(context);
            ((WindowMetadataManager)GetWindowMetadataManager()).SaveVariableTagMetadata(((IVariableTagService)GetTagService(GetBuildProject(context))).GetVariableTagsCache());

            object connections = GetConnections(GetDevice(GetBuildProject(context)));
            // Adds up the counts returned by GenerateTagCsv across all PLCs, so the HMI limit
            // after the loop applies to the whole device rather than to one PLC.
            int tagCount = 0;
            foreach (InternetPLCModel plc in ((EthernetConnectionModel)GetEthernetConnection(connections)).InternetPLCInfos)
            {
                DirectoryName driverDirectory = (DirectoryName)GetDriverDirectory(GetPath(buildDirectory));
                // A null PLCID becomes 0 here. A PLC without a configuration is skipped silently,
                // whereas the printer and service paths throw instead.
                IPlcConfiguration configuration = (IPlcConfiguration)GetPlcConfiguration(deviceConfigurationService, plc.PLCID.GetValueOrDefault());
                if (configuration == null)
                    continue;
                // A PLC with no tags for its configuration id gets no CSV and no .ag file, and
                // adds nothing to tagCount.
                if (!HasTagsForDriver(GetTagService(GetBuildProject(context)), GetConfigurationId(configuration)))
                    continue;

                // The device's index for this PLC's guid names every output file; for example,
                // index 3 gives drv_3.csv and drv_3.ag.
                int driverNumber = GetDriverIndex(GetDevice(GetBuildProject(context)), GetPlcGuid(plc));
                string csvPath = (string)CombinePath(GetPath(driverDirectory), FormatString("drv_{0}.csv", (object)driverNumber));
                tagCount += GenerateTagCsv(GetTagService(GetBuildProject(context)), GetPlcGuid(plc), csvPath, GetAddressType(GetDriverInfo(plc)), GetAddressLength(GetDriverInfo(plc)));
                // Copies to the target only when its path is non-empty and the directory already
                // exists. The directory is never created here.
                if (!IsNullOrEmptyString(GetPath(targetDirectory)) && DirectoryExists2(fileService, targetDirectory))
                    CopyFileOnFileSystem(fileService, new FileName(csvPath), new FileName((string)CombinePath(GetPath(targetDirectory), FormatString("drv_{0}.csv", (object)driverNumber))), false);

                // The .ag file is found by PLC guid under agFileDirectory inside the build
                // directory. The target copy takes this source file, not the parsed drv_N.ag.
                FileName agFile = new FileName((string)CombinePathThree(GetPath(buildDirectory), agFileDirectory, FormatString("{0}.ag", (object)GetPlcGuid(plc))));
                if (FileExists2(fileService, agFile))
                {
                    CopyFileWithParser(fileService, agFile, new FileName((string)CombinePath(GetPath(driverDirectory), FormatString("drv_{0}.ag", (object)driverNumber))), buildOptions, false);
                    if (!IsNullOrEmptyString(GetPath(targetDirectory)) && DirectoryExists2(fileService, targetDirectory))
                        CopyFileOnFileSystem(fileService, agFile, new FileName((string)CombinePath(GetPath(targetDirectory), FormatString("drv_{0}.ag", (object)driverNumber))), false);
                }

                // Queues ClearBuildTags on the application dispatcher once per processed PLC. The
                // delegate is created on first use and cached in BuildTagCleaner.CleanupAction.
                BeginInvokeOnDispatcher(GetDispatcher(GetCurrentApplication()), BuildTagCleaner.CleanupAction ?? (BuildTagCleaner.CleanupAction = new Action(BuildTagCleaner.Instance.ClearBuildTags)), new object[0]);
            }

            int maxTagCount = GetMaxStructTag(GetHmiConfig(GetHmiInfo(GetCurrentProject())));
            // A limit of zero or less turns the check off. With a limit of 500, PLCs yielding 300
            // and 250 tags total 550 and trigger the warning.
            if (maxTagCount > 0 && tagCount > maxTagCount)
            {
                // The warning text takes the HMI configuration name and the limit. It carries an
                // empty Location, and error results are refreshed afterwards.
                AddWarningResult2(InvokeBuildServiceQuery(GetBuildServiceInstance()), FormatWithParser(GetStringParser(), "${res:VariableTagImportWarning}", new object[]
                {
                    GetHmiConfigName(GetHmiConfig(GetHmiInfo(GetCurrentProject()))),
                    (object)maxTagCount
                }), new Location());
                RefreshErrorResult(InvokeBuildServiceQuery(GetBuildServiceInstance()));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PackagePrinterDriver(PrinterModel printerModel, DirectoryName targetDirectory)
        {
            // The context holds the printer so that MatchPrinterDriver can compare each
            // PrinterConfig against it inside FirstOrDefault.
            PrinterContext printerContext = new PrinterContext();
            printerContext.printer = printerModel;
            // When printing is disabled, no directory is created and nothing is copied.
            if (!IsPrintEnabled(printerContext.printer))
                return;

            PrinterConfig printerConfig = ((IEnumerable<PrinterConfig>)GetPrinterConfigCollection()).FirstOrDefault(new Func<PrinterConfig, bool>(printerContext.MatchPrinterDriver));
            if (printerConfig == null)
            {
                // The exception records the PrinterSetting tab and the Devices root, so the error
                // points to where the printer is configured.
                LocationFrames locationFrames = new LocationFrames();
                ApplyTabItemLocation(locationFrames, DeviceLocationTable.PrinterSetting);
                ApplyIdentityLocation(locationFrames, RootLocationTable.Devices);
                throw locationFrames;
            }

            DirectoryName printerDirectory = (DirectoryName)ResolveObject(GetPath(targetDirectory));
            CreateDirectoryWithParser(fileService, printerDirectory, buildOptions);
            // The driver is read from the Printer folder of the link directory and copied under
            // the same file name, only if it exists.
            FileName driverFile = new FileName((string)CombinePathThree(GetPath(GetLinkDirectory()), "Printer", GetPrinterDriver(printerConfig)));
            if (FileExists2(fileService, driverFile))
                CopyFileOnFileSystem(fileService, driverFile, new FileName((string)CombinePath(GetPath(printerDirectory), GetPrinterDriver(printerConfig))), false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PackageServiceDrivers(FenviDor.Hmi.Models.Device.Service.ServiceModel serviceModel, DirectoryName targetDirectory)
        {
            foreach (EthernetServiceModel service in serviceModel.EthernetServiceInfos)
            {
                // The directory is resolved and created again on each iteration.
                DirectoryName serviceDirectory = (DirectoryName)ResolveConfigValue(GetPath(targetDirectory));
                CreateDirectoryWithParser(fileService, serviceDirectory, buildOptions);

                // A service with no matching configuration stops the whole packaging with a
                // ServiceSetting location.
                IPlcConfiguration configuration = (IPlcConfiguration)GetEthernetServicePlcConfiguration2(GetDeviceConfigurationService(), GetEthernetPlcId(service));
                if (configuration == null)
                {
                    LocationFrames locationFrames = new LocationFrames();
                    ApplyTabItemLocation(locationFrames, DeviceLocationTable.ServiceSetting);
                    ApplyIdentityLocation(locationFrames, RootLocationTable.Devices);
                    throw locationFrames;
                }

                // The .so file is copied without checking that it exists, while the .dll below is
                // copied only if present.
                CopyFileWithParser(fileService, new FileName((string)CombinePathFour(GetPath(GetLinkDirectory()), "Service", "Ethernet", ConcatStrings(GetDeviceConfigurationName(configuration), ".so"))), new FileName((string)CombinePath(GetPath(serviceDirectory), FormatString("drv_{0}.so", (object)driverIndex))), buildOptions, false);

                FileName dllFile = new FileName((string)CombinePathFour(GetPath(GetLinkDirectory()), "Service", "Ethernet", ConcatStrings(GetDeviceConfigurationName(configuration), ".dll")));
                if (FileExists2(fileService, dllFile))
                    CopyFileWithParser(fileService, dllFile, new FileName((string)CombinePath(GetPath(serviceDirectory), FormatString("drv_{0}.dll", (object)driverIndex))), buildOptions, false);

                // driverIndex is a field, so numbering carries over from earlier packaging.
                // Starting at 2, two services yield drv_2.so and drv_3.so.
                driverIndex++;
            }
        }
    }
}
