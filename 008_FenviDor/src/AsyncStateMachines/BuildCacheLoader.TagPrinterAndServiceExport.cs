/*
 * Exports build output for device drivers: it writes one variable tag CSV per Internet PLC that
 * passes its checks, and copies it and any matching .ag file into the target directory under
 * port-based names. It also copies the driver of a used printer and the .so and optional .dll
 * files of each Ethernet service, numbering service files with the shared driverIndex field.
 * Missing printer or service configurations abort the export with a LocationFrames exception. Too
 * many variable tags for the project's HMI only adds a build warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.HMIWizard.Configurations;

namespace AsyncStateMachines
{
    internal partial class BuildCacheLoader
    {
        private void ExportVariableTags(BuildPipeline.ProjectBuildContext context, Torvoto.DirectoryName targetDirectory)
        {
            DirectoryName buildDirectory = (DirectoryName)GetPrimaryProperty(context);
            ((WindowMetadata.WindowMetadataManager)ResolveDefaultProvider()).SaveVariableTagMetadata(((VariableTags.IVariableTagService)GetSecondaryItem(GetServices(context))).GetVariableTagsCache());
            object model = GetModel(GetAdapterTarget(GetServices(context)));
            // Running total of the values returned by InvokeGenerateVariableTagCsv, compared with
            // the HMI limit after the loop.
            int num = 0;
            foreach (InternetPLCModel item in ((EthernetConnectionModel)GetEthernetConnectionInfo(model)).InternetPLCInfos)
            {
                DirectoryName driverDirectory = (DirectoryName)ConvertToTarget(ToPathString(buildDirectory));
                // A null PLCID becomes 0 through GetValueOrDefault. PLCs with no configuration are
                // skipped without error, unlike printers and services, which throw.
                IPlcConfiguration plcConfiguration = (IPlcConfiguration)GetInternetPlcConfig(deviceConfigurationService, item.PLCID.GetValueOrDefault());
                if (plcConfiguration == null)
                {
                    continue;
                }

                // When CheckVariableTagDevice rejects the PLC id, no CSV, .ag copy or
                // RemoveBuildTags call happens for that PLC.
                if (!CheckVariableTagDevice(GetSecondaryItem(GetServices(context)), GetPlcId(plcConfiguration)))
                {
                    continue;
                }

                int portId = GetPortIdFor(GetAdapterTarget(GetServices(context)), GetDeviceId2(item));
                // Output files are named by port id, not device id; port 3 gives drv_3.csv.
                string text = (string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}.csv", portId));
                num += InvokeGenerateVariableTagCsv(GetSecondaryItem(GetServices(context)), GetDeviceId2(item), text, GetAddressType(GetAddressOfStationNo(item)), GetIndexPosition(GetAddressOfStationNo(item)));

                // The copy to the target runs only when the target path is non-empty and the
                // directory already exists. Otherwise the CSV stays only in the driver directory.
                if (!IsNullOrEmptyString(ToPathString(targetDirectory)) && InvokeDirectoryExists(fileService, targetDirectory))
                {
                    InvokeCopyFile(fileService, new FileName(text), new FileName((string)CombinePaths(ToPathString(targetDirectory), FormatText("drv_{0}.csv", portId))), false);
                }

                // The .ag source is named by device id under agFileDirectory of the build
                // directory. It is renamed to the port-based name when copied, so device id 7 on
                // port 3 ends up as drv_3.ag.
                FileName agSourceFile = new FileName((string)CombinePathsThree(ToPathString(buildDirectory), agFileDirectory, FormatText("{0}.ag", GetDeviceId2(item))));
                if (InvokeFileExists(fileService, agSourceFile))
                {
                    // The driver-directory copy goes through CopyFileWithParser with
                    // configTemplate, while the target copy below uses the plain InvokeCopyFile.
                    CopyFileWithParser(fileService, agSourceFile, new FileName((string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}.ag", portId))), configTemplate, false);
                    if (!IsNullOrEmptyString(ToPathString(targetDirectory)) && InvokeDirectoryExists(fileService, targetDirectory))
                    {
                        InvokeCopyFile(fileService, agSourceFile, new FileName((string)CombinePaths(ToPathString(targetDirectory), FormatText("drv_{0}.ag", portId))), false);
                    }
                }

                // Queued asynchronously on the application dispatcher once per PLC that reaches
                // this point; the export does not wait for it.
                BeginDispatcherInvoke(GetDispatcher(GetCurrentApplication()), new Action(BuildStarter.Instance.RemoveBuildTags), new object[0]);
            }

            int maxStructTag = GetMaxStructTag(GetHmiConfig(GetProjectHmiInfo(GetCurrentProject())));
            // A limit of zero or less disables the check. With a limit of 500 and 620 counted
            // tags, a warning naming the HMI config and 500 is added, and the build continues.
            if (maxStructTag > 0 && num > maxStructTag)
            {
                AddWarningResult3(GetBuildServiceContext(GetBuildServiceInstance()), FormatWithParser(GetStringParserService(), "${res:VariableTagImportWarning}", new object[] { GetHmiConfigName(GetHmiConfig(GetProjectHmiInfo(GetCurrentProject()))), maxStructTag }), new FenviDor.Locating.Location());
                RefreshErrors(GetBuildServiceContext(GetBuildServiceInstance()));
            }
        }

        private void ExportPrinter(PrinterModel printer, DirectoryName targetDirectory)
        {
            // The state object carries the printer into the IsSamePrinterDriver predicate used by
            // FirstOrDefault.
            PrinterExportState state = new PrinterExportState();
            state.printer = printer;
            // A printer that is not in use exports nothing and raises no error.
            if (!IsPrintUsed(state.printer))
            {
                return;
            }

            PrinterConfig printerConfig = ((IEnumerable<PrinterConfig>)GetPrinterConfigInstance()).FirstOrDefault(new Func<PrinterConfig, bool>(state.IsSamePrinterDriver));
            if (printerConfig == null)
            {
                // The thrown frames point at the printer setting tab under the Devices root
                // location.
                LocationState.LocationFrames exception = new LocationState.LocationFrames();
                VisitTabItemLocation(exception, FenviDor.Hmi.Models.Device.DeviceLocationTable.PrinterSetting);
                VisitIdentityLocation(exception, FenviDor.Hmi.Locating.RootLocationTable.Devices);
                throw exception;
            }

            DirectoryName printerDirectory = (DirectoryName)ResolveHelperA(ToPathString(targetDirectory));
            CreateDirectoryWithParser(fileService, printerDirectory, configTemplate);
            // The source is LinkDirectory/Printer/<driver>; if it is missing, the copy is skipped
            // silently after the directory has been created.
            FileName sourceFile = new FileName((string)CombinePathsThree(ToPathString(GetLinkDirectory()), "Printer", GetPrinterDriver(printerConfig)));
            if (InvokeFileExists(fileService, sourceFile))
            {
                InvokeCopyFile(fileService, sourceFile, new FileName((string)CombinePaths(ToPathString(printerDirectory), GetPrinterDriver(printerConfig))), false);
            }
        }

        /// <summary>
        /// driverIndex is a field that is not reset here, so numbering continues from earlier
        /// calls.
        /// </summary>
        private void ExportServices(ServiceModel service, Torvoto.DirectoryName targetDirectory)
        {
            foreach (EthernetServiceModel ethernetServiceInfo in service.EthernetServiceInfos)
            {
                DirectoryName serviceDirectory = (DirectoryName)ResolveHelperB(ToPathString(targetDirectory));
                CreateDirectoryWithParser(fileService, serviceDirectory, configTemplate);
                IPlcConfiguration plcConfiguration = (IPlcConfiguration)GetEthernetServicePlcConfig(GetDeviceConfigurationService(), GetEthernetPlcId(ethernetServiceInfo));
                // Throwing stops the remaining services, and files already copied for earlier
                // services stay in place.
                if (plcConfiguration == null)
                {
                    LocationState.LocationFrames exception = new LocationState.LocationFrames();
                    VisitTabItemLocation(exception, FenviDor.Hmi.Models.Device.DeviceLocationTable.ServiceSetting);
                    VisitIdentityLocation(exception, FenviDor.Hmi.Locating.RootLocationTable.Devices);
                    throw exception;
                }

                // The .so copy has no existence check, but the .dll below is copied only if
                // present. With driverIndex 2 the files become drv_2.so and drv_2.dll.
                CopyFileWithParser(fileService, new FileName((string)CombinePathsFour(ToPathString(GetLinkDirectory()), "Service", "Ethernet", ConcatTwoStrings(GetDeviceConfigName(plcConfiguration), ".so"))), new FileName((string)CombinePaths(ToPathString(serviceDirectory), FormatText("drv_{0}.so", driverIndex))), configTemplate, false);
                FileName sourceFile = new FileName((string)CombinePathsFour(ToPathString(GetLinkDirectory()), "Service", "Ethernet", ConcatTwoStrings(GetDeviceConfigName(plcConfiguration), ".dll")));
                if (InvokeFileExists(fileService, sourceFile))
                {
                    CopyFileWithParser(fileService, sourceFile, new FileName((string)CombinePaths(ToPathString(serviceDirectory), FormatText("drv_{0}.dll", driverIndex))), configTemplate, false);
                }

                // Incremented after both copies so the .so and .dll of one service share an index.
                driverIndex++;
            }
        }
    }
}
