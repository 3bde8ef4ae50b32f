/*
 * Writes the driver files and settings that an HMI build needs into the build directory.
 * ExportEthernetDrivers empties and recreates a Lib folder. For each Ethernet PLC it then copies
 * the manufacturer's driver under a numbered drv_N name, copies extra libraries named in the
 * manufacturer's .cfg files into Lib, and serializes account and OPC UA client settings with
 * credentials encrypted using marker. ExportLocalDrivers does the same for each used serial port,
 * picking a master or slave folder and driver source by port mode and naming files by port id.
 * ExportGlobalConfig deletes a config folder unless two model flags are both set.
 */
namespace AsyncStateMachines
{
    internal partial class BuildCacheLoader
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExportEthernetDrivers(FenviDor.Hmi.Models.Device.EthernetConnect.EthernetConnectionModel model, BuildPipeline.ProjectBuildContext context)
        {
            // The context's primary property is the build directory, and every output path in this
            // method is derived from it.
            Torvoto.DirectoryName buildDirectory = (Torvoto.DirectoryName)GetPrimaryProperty(context);
            string libDirectory = (string)CombinePaths(ToPathString(ResolveHelperC(ToPathString(buildDirectory))), "Lib");
            // After this branch Lib always exists and is empty. An old Lib is deleted recursively
            // and recreated, so libraries from an earlier build with different PLCs do not remain.
            if (IsExistingDirectory(libDirectory))
            {
                DeleteDirectory3(libDirectory, true);
                CreateDirectoryAndGet(libDirectory);
            }
            else
            {
                CreateDirectoryAndGet(libDirectory);
            }
            // libhpdf.so is copied into Lib only when either of these AddressMapper flags is set. It
            // is not overwritten, which is fine because Lib was just emptied.
            if (AddressMapping.AddressMapper.ShowDiagnostics || AddressMapping.AddressMapper.UseFastPath)
            {
                Torvoto.FileName pdfLibrary = (Torvoto.FileName)CombineFileName(GetLibDirectory(), "libhpdf.so");
                InvokeCopyFile(fileService, pdfLibrary, new Torvoto.FileName((string)CombinePaths(libDirectory, "libhpdf.so")), false);
            }
            // driverIndex follows the order of InternetPLCInfos and is the N in each drv_N file
            // name. The first PLC gets drv_0.so, drv_0.dll and drv_0.xml, and the second gets
            // drv_1.*. It only increments at the end of an iteration, and any throw ends the whole
            // export.
            int driverIndex = 0;
            foreach (FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel plc in model.InternetPLCInfos)
            {
                Torvoto.DirectoryName driverDirectory = (Torvoto.DirectoryName)ConvertToTarget(ToPathString(buildDirectory));
                CreateDirectoryWithParser(fileService, driverDirectory, configTemplate);
                FenviDor.HMIWizard.Configurations.ManufacturerConfig manufacturer = FenviDor.HMIWizard.Configurations.PLCConfigManager.GetManufacturerOfEthernetPLC(plc.PLCID);
                // PLCID is nullable, so GetValueOrDefault makes a missing id look up the
                // configuration for id 0.
                FenviDor.Hmi.Device.Configuration.IPlcConfiguration plcConfiguration = (FenviDor.Hmi.Device.Configuration.IPlcConfiguration)GetInternetPlcConfig(deviceConfigurationService, plc.PLCID.GetValueOrDefault());
                // A PLC without a configuration stops the build. The thrown LocationFrames records
                // the InternetPLC tab and the Devices root as the location of the problem.
                if (plcConfiguration == null)
                {
                    LocationState.LocationFrames error = new LocationState.LocationFrames();
                    VisitTabItemLocation(error, FenviDor.Hmi.Models.Device.DeviceLocationTable.InternetPLC);
                    VisitIdentityLocation(error, FenviDor.Hmi.Locating.RootLocationTable.Devices);
                    throw error;
                }
                // The .so driver is copied without checking that it exists, named after the
                // configuration's device config name. The matching .dll below is copied only if it
                // is present.
                CopyFileWithParser(fileService, new Torvoto.FileName((string)CombinePaths(GetManufacturerDir(manufacturer), ConcatTwoStrings(GetDeviceConfigName(plcConfiguration), ".so"))), new Torvoto.FileName((string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}.so", driverIndex))), configTemplate, false);
                Torvoto.FileName driverFile = new Torvoto.FileName((string)CombinePaths(GetManufacturerDir(manufacturer), ConcatTwoStrings(GetDeviceConfigName(plcConfiguration), ".dll")));
                if (InvokeFileExists(fileService, driverFile))
                {
                    CopyFileWithParser(fileService, driverFile, new Torvoto.FileName((string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}.dll", driverIndex))), configTemplate, false);
                }
                // Every .cfg file in the manufacturer folder is read, not only one tied to this
                // PLC, so each PLC from the same manufacturer repeats the same library copies.
                string[] configFiles = (string[])GetFilesInDirectory(GetManufacturerDir(manufacturer), "*.cfg");
                for (int index = 0; index < configFiles.Length; index++)
                {
                    string configFile = configFiles[index];
                    // The file is kept only when the text after its last dot is exactly .cfg,
                    // which filters out names the search pattern may match with a longer
                    // extension.
                    if (!StringsEqual(SubstringFrom(configFile, LastIndexOfString(configFile, ".")), ".cfg"))
                        continue;
                    FenviDor.HMIWizard.Configurations.EthernetPLCConfig ethernetConfig = new FenviDor.HMIWizard.Configurations.EthernetPLCConfig((System.Xml.Linq.XElement)LoadXElement(configFile));
                    // Configs with no exlib setting are skipped. The setting is resolved against
                    // the application base directory, and a library that is not there is skipped
                    // silently rather than failing the build.
                    if (IsNullOrEmptyString(GetExlibSetting(GetEthernetSetting(ethernetConfig))))
                        continue;
                    string libraryPath = (string)CombinePaths(GetAppBaseDirectory(GetCurrentAppDomain()), GetExlibSetting(GetEthernetSetting(ethernetConfig)) ?? "");
                    if (!IsExistingFile(libraryPath))
                        continue;
                    // Overwrite is true here, so a library already copied for an earlier PLC is
                    // replaced without an error. Only its file name is kept, so it always lands
                    // flat in Lib.
                    InvokeCopyFile(fileService, new Torvoto.FileName((string)CombinePathArray(new string[] { libraryPath })), new Torvoto.FileName((string)CombinePaths(libDirectory, GetFileNameOnly(GetExlibSetting(GetEthernetSetting(ethernetConfig))) ?? "")), true);
                }
                // The account file is written only when the PLC has an account model and that
                // model says it is used. Encryption is applied to a clone, so the PLC's own model
                // keeps its plain values. For the second PLC the file is
                // drv_1_AccountAndPassword.xml.
                if (GetAccountAndPassword(plc) != null && UsesAccountAndPassword(GetAccountAndPassword(plc)))
                {
                    object account = CloneAccountModel(GetAccountAndPassword(plc));
                    SetAccountUserName(account, EncryptAes(GetAccountUserName(GetAccountAndPassword(plc)), marker));
                    SetAccountPassword(account, EncryptAes(GetAccountPassword(GetAccountAndPassword(plc)), marker));
                    FenviDor.Utility.XMLConvertUtil.SerializeToFile<FenviDor.Hmi.Models.Data.AccountAndPasswordModel>((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)account, (string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}_AccountAndPassword.xml", driverIndex)));
                }
                if (GetUaClientInfo(plc) != null)
                {
                    // Credentials are encrypted only when authentication is 1 and the build is not
                    // for the sub-CPU. Otherwise the client settings are serialized unchanged. The
                    // plain values are put back on the model after serializing.
                    object plainUserName = GetLoginUserName(GetLoginCredential(GetUaClientInfo(plc)));
                    // Both plain values are captured before the try block so the finally block can
                    // always put them back.
                    object plainPassword = GetLoginPassword(GetLoginCredential(GetUaClientInfo(plc)));
                    try
                    {
                        // Unlike the account file above, this encrypts the live model in place,
                        // which is why a restore is needed.
                        if (GetAuthentication(GetLoginCredential(GetUaClientInfo(plc))) == 1 && !IsBuildingForSubCpu(GetBuildServiceInstance()))
                        {
                            SetLoginUserName(GetLoginCredential(GetUaClientInfo(plc)), EncryptAes(GetLoginUserName(GetLoginCredential(GetUaClientInfo(plc))), marker));
                            SetLoginPassword(GetLoginCredential(GetUaClientInfo(plc)), EncryptAes(GetLoginPassword(GetLoginCredential(GetUaClientInfo(plc))), marker));
                        }
                        FenviDor.Utility.XMLConvertUtil.SerializeToFile<FenviDor.Hmi.Models.OPCUA.OPCUAClientModel>((FenviDor.Hmi.Models.OPCUA.OPCUAClientModel)GetUaClientInfo(plc), (string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}.xml", driverIndex)));
                    }
                    finally
                    {
                        // Because this runs in finally, the model is restored even if encryption
                        // or serialization throws, so it is never left holding encrypted
                        // credentials.
                        SetLoginUserName(GetLoginCredential(GetUaClientInfo(plc)), plainUserName);
                        SetLoginPassword(GetLoginCredential(GetUaClientInfo(plc)), plainPassword);
                    }
                }
                driverIndex++;
            }
            // The trace flag is cleared only after every PLC has been exported.
            if (AddressMapping.AddressMapper.TraceEnabled)
            {
                AddressMapping.AddressMapper.TraceEnabled = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExportLocalDrivers(FenviDor.Hmi.Models.Device.LocalConnectionModel model, BuildPipeline.ProjectBuildContext context)
        {
            // All master and slave folders are resolved from this build directory.
            Torvoto.DirectoryName buildDirectory = (Torvoto.DirectoryName)GetPrimaryProperty(context);
            foreach (FenviDor.Hmi.Models.Device.PortModel port in model.Ports)
            {
                // Ports that are not in use produce no files.
                if (!IsPortUsed(port))
                    continue;
                FenviDor.Hmi.Device.ModeType mode = GetPortMode(port);
                if (mode == FenviDor.Hmi.Device.ModeType.Master)
                {
                    Torvoto.DirectoryName masterDirectory = (Torvoto.DirectoryName)ResolveHelperD(ToPathString(buildDirectory));
                    CreateDirectoryWithParser(fileService, masterDirectory, configTemplate);
                    // The manufacturer is looked up by the port's PLC id and decides which folder
                    // the driver binaries are copied from.
                    FenviDor.HMIWizard.Configurations.ManufacturerConfig manufacturer = FenviDor.HMIWizard.Configurations.PLCConfigManager.GetManufacturerOfSerialPLC(GetPortPlcId(port));
                    FenviDor.Hmi.Device.Configuration.IPlcConfiguration plcConfiguration = (FenviDor.Hmi.Device.Configuration.IPlcConfiguration)GetSerialPlcConfig(deviceConfigurationService, GetPortPlcId(port));
                    // The error records the Devices root location, and the port id is handed to a
                    // helper along with the error before it is thrown.
                    if (plcConfiguration == null)
                    {
                        LocationState.LocationFrames error = new LocationState.LocationFrames();
                        VisitIdentityLocation(error, FenviDor.Hmi.Locating.RootLocationTable.Devices);
                        InvokeHelperVoid(GetPortId4(port), error);
                        throw error;
                    }
                    // The .dll is copied only when CheckVariableTagDevice returns false for this
                    // PLC id. The .so is copied in either case. For port id 1 the outputs are
                    // drv_1.dll and drv_1.so in the master folder.
                    if (!CheckVariableTagDevice(GetSecondaryItem(GetServices(context)), GetPlcId(plcConfiguration)))
                    {
                        Torvoto.FileName driverFile = new Torvoto.FileName((string)CombinePaths(GetManufacturerDir(manufacturer), ConcatTwoStrings(GetDeviceConfigName(plcConfiguration), ".dll")));
                        if (InvokeFileExists(fileService, driverFile))
                        {
                            CopyFileWithParser(fileService, driverFile, new Torvoto.FileName((string)CombinePaths(ToPathString(masterDirectory), FormatText("drv_{0}.dll", GetPortId4(port)))), configTemplate, false);
                        }
                    }
                    CopyFileWithParser(fileService, new Torvoto.FileName((string)CombinePaths(GetManufacturerDir(manufacturer), ConcatTwoStrings(GetDeviceConfigName(plcConfiguration), ".so"))), new Torvoto.FileName((string)CombinePaths(ToPathString(masterDirectory), FormatText("drv_{0}.so", GetPortId4(port)))), configTemplate, false);
                }
                else if (mode == FenviDor.Hmi.Device.ModeType.Slave)
                {
                    // Slave drivers come from Service/Serial under the link directory rather than
                    // from a manufacturer folder. They use the slave configuration's device config
                    // name with the same drv_<portId> naming.
                    Torvoto.DirectoryName slaveDirectory = (Torvoto.DirectoryName)ResolveHelperE(ToPathString(buildDirectory));
                    CreateDirectoryWithParser(fileService, slaveDirectory, configTemplate);
                    FenviDor.Hmi.Device.Configuration.IPlcConfiguration slaveConfiguration = (FenviDor.Hmi.Device.Configuration.IPlcConfiguration)GetSlaveSerialPlcConfig(deviceConfigurationService, GetPortPlcId(port));
                    if (slaveConfiguration == null)
                    {
                        LocationState.LocationFrames error = new LocationState.LocationFrames();
                        VisitIdentityLocation(error, FenviDor.Hmi.Locating.RootLocationTable.Devices);
                        InvokeHelperVoid(GetPortId4(port), error);
                        throw error;
                    }
                    CopyFileWithParser(fileService, new Torvoto.FileName((string)CombinePathsFour(ToPathString(GetLinkDirectory()), "Service", "Serial", ConcatTwoStrings(GetDeviceConfigName(slaveConfiguration), ".so"))), new Torvoto.FileName((string)CombinePaths(ToPathString(slaveDirectory), FormatText("drv_{0}.so", GetPortId4(port)))), configTemplate, false);
                    Torvoto.FileName driverFile = new Torvoto.FileName((string)CombinePathsFour(ToPathString(GetLinkDirectory()), "Service", "Serial", ConcatTwoStrings(GetDeviceConfigName(slaveConfiguration), ".dll")));
                    // As with the master case, a missing .dll is skipped while the .so copy above
                    // is required.
                    if (InvokeFileExists(fileService, driverFile))
                    {
                        CopyFileWithParser(fileService, driverFile, new Torvoto.FileName((string)CombinePaths(ToPathString(slaveDirectory), FormatText("drv_{0}.dll", GetPortId4(port)))), configTemplate, false);
                    }
                }
                else
                {
                    // Any mode other than Master or Slave aborts the export. The exception carries
                    // the mode's integer value.
                    throw new System.ComponentModel.InvalidEnumArgumentException("model", (int)GetPortMode(port), typeof(FenviDor.Hmi.Device.ModeType));
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetComPortLocation(int port, object target)
        {
            // Port numbers 0 to 3 map to the Com1 to Com4 tabs. Any other value leaves target
            // unchanged and raises no error.
            switch (port)
            {
                case 0:
                    VisitTabItemLocation(target, FenviDor.Hmi.Models.Device.DeviceLocationTable.Com1);
                    break;
                case 1:
                    VisitTabItemLocation(target, FenviDor.Hmi.Models.Device.DeviceLocationTable.Com2);
                    break;
                case 2:
                    VisitTabItemLocation(target, FenviDor.Hmi.Models.Device.DeviceLocationTable.Com3);
                    break;
                case 3:
                    VisitTabItemLocation(target, FenviDor.Hmi.Models.Device.DeviceLocationTable.Com4);
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExportGlobalConfig(FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel model, Torvoto.DirectoryName directory)
        {
            // When both model flags are set, the method returns early and leaves any existing
            // config folder in place.
            if (IsUploadEnabled(model) && IsDecompileEnabled(model))
                return;
            Torvoto.DirectoryName configDirectory = (Torvoto.DirectoryName)ResolveHelperF(ToPathString(directory));
            // Otherwise the folder resolved from directory is deleted recursively if it exists,
            // and nothing is recreated in its place.
            if (InvokeDirectoryExists(fileService, configDirectory))
            {
                DeleteDirectoryWithFlag(fileService, configDirectory, true);
            }
        }
    }
}
