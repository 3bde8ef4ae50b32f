/*
 * Packages device driver files into a build's output tree for Ethernet-connected PLCs and for
 * serial ports. PackageEthernetConnection empties and recreates a Lib folder, then handles each
 * PLC in turn. For each PLC it copies the manufacturer's driver binaries and any extra libraries
 * named in that manufacturer's .cfg files, and writes credential XML. These files are numbered by
 * the shared driverIndex field, which keeps counting across calls. PackageLocalConnection copies
 * server or client serial drivers named by port id. PackageGlobalConfig only deletes a config
 * folder, and SetComPortLocation maps port ids 0–3 to COM tab locations.
 */
using AddressMapping;
using BuildContexts;
using Torvoto;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.OPCUA;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Utility;
using LocationState;
using System.ComponentModel;
using System.Xml.Linq;

namespace DriverPackaging
{
    internal partial class DriverPackager
    {
        #region 与联网设备相关的文件的生成
        /// <summary>
        /// Throws LocationFrames as soon as a PLC has no configuration, so files already copied for
        /// earlier PLCs stay in the output.
        /// </summary>
        private void PackageEthernetConnection(EthernetConnectionModel connection, IBuildContext context)
        {
            DirectoryName outputDirectory = (DirectoryName)GetOutputDirectory(context);
            // The Lib folder sits inside the directory that ResolveHelperName derives from the
            // output path, and it is shared by every PLC of this connection.
            string libDirectory = (string)CombinePath(GetPathString(ResolveHelperName(GetPathString(outputDirectory))), "Lib");
            // Deleting and then recreating the folder leaves it empty, so no library from an
            // earlier package survives into this one.
            if (DirectoryExistsOnDisk(libDirectory))
            {
                DeleteDirectoryOnDisk(libDirectory, true);
            }
            CreateDirectoryOnDisk(libDirectory);
            // libhpdf.so is copied when either AddressMapper flag is set; no-overwrite copying
            // cannot clash here because Lib was just emptied.
            if (AddressMapper.ShowDiagnostics || AddressMapper.UseFastPath)
            {
                FileName pdfLibrary = (FileName)CombineFileName(GetLibDirectory(), "libhpdf.so");
                CopyFileOnFileSystem(fileService, pdfLibrary, new FileName((string)CombinePath(libDirectory, "libhpdf.so")), false);
            }

            foreach (InternetPLCModel plc in connection.InternetPLCInfos)
            {
                DirectoryName driverDirectory = (DirectoryName)ResolveDriverDirectory(GetPathString(outputDirectory));
                CreateDirectoryWithParser(fileService, driverDirectory, buildOptions);
                ManufacturerConfig manufacturer = PLCConfigManager.GetManufacturerOfEthernetPLC(plc.PLCID);
                IPlcConfiguration configuration = (IPlcConfiguration)GetEthernetPlcConfiguration(deviceConfigurationService, plc.PLCID.GetValueOrDefault());
                // The thrown LocationFrames points at the InternetPLC tab under Devices, so the
                // error can be traced to where the PLC is set up.
                if (configuration == null)
                {
                    LocationFrames error = new LocationFrames();
                    ApplyTabItemLocation(error, DeviceLocationTable.InternetPLC);
                    ApplyIdentityLocation(error, RootLocationTable.Devices);
                    throw error;
                }

                // The .so is copied unconditionally and named by driverIndex; with driverIndex 2
                // the target is drv_2.so.
                CopyFileWithParser(fileService, new FileName((string)CombinePath(GetManufacturerDirectory(manufacturer), ConcatStrings(GetDeviceConfigurationName(configuration), ".so"))), new FileName((string)CombinePath(GetPathString(driverDirectory), FormatString("drv_{0}.so", driverIndex))), buildOptions, false);
                FileName driverLibrary = new FileName((string)CombinePath(GetManufacturerDirectory(manufacturer), ConcatStrings(GetDeviceConfigurationName(configuration), ".dll")));
                // The .dll is optional and is copied only when the manufacturer ships one.
                if (FileExists2(fileService, driverLibrary))
                {
                    CopyFileWithParser(fileService, driverLibrary, new FileName((string)CombinePath(GetPathString(driverDirectory), FormatString("drv_{0}.dll", driverIndex))), buildOptions, false);
                }

                // Every .cfg file of the manufacturer is examined, not just the one for this PLC,
                // so all of its extra libraries reach Lib.
                string[] configFiles = (string[])GetFilesInDirectory(GetManufacturerDirectory(manufacturer), "*.cfg");
                int index = 0;
                while (index < configFiles.Length)
                {
                    string configFile = configFiles[index];
                    // The index is advanced before any continue, so each skip still moves the loop
                    // on.
                    index += 1;
                    // The text after the last dot must equal ".cfg" exactly, so any path the
                    // search returns with a different suffix is skipped.
                    if (!AreStringsEqual(SubstringFrom(configFile, LastIndexOfString(configFile, ".")), ".cfg"))
                    {
                        continue;
                    }
                    EthernetPLCConfig plcConfig = new EthernetPLCConfig((XElement)LoadXElement(configFile));
                    // A config with no exlib setting has no extra library and is skipped.
                    if (IsNullOrEmptyString(GetEthernetExlibValue(GetEthernetSetting(plcConfig))))
                    {
                        continue;
                    }
                    // The exlib value is taken relative to the application's base directory, not
                    // to the manufacturer folder.
                    string exlibPath = (string)CombinePath(GetAppBaseDirectory(GetCurrentAppDomain()), GetEthernetExlibValue(GetEthernetSetting(plcConfig)) ?? "");
                    // A named library that is missing on disk is skipped without error.
                    if (!FileExistsOnDisk(exlibPath))
                    {
                        continue;
                    }
                    // Only the file-name part of the exlib value is kept as the target name.
                    // Overwrite is true, since several cfg files or PLCs can name the same
                    // library.
                    CopyFileOnFileSystem(fileService, new FileName((string)CombinePathArray(new string[] { exlibPath })), new FileName((string)CombinePath(libDirectory, GetFileNameOfPath(GetEthernetExlibValue(GetEthernetSetting(plcConfig))) ?? "")), true);
                }

                // Credentials are written only when the PLC has account info and its use flag is
                // on.
                if (GetAccountAndPasswordInfo(plc) != null && IsUseAccountAndPassword(GetAccountAndPasswordInfo(plc)))
                {
                    // The clone receives the AES-encrypted user name and password, so the PLC
                    // model keeps its plain values.
                    object box = CloneAccountAndPassword(GetAccountAndPasswordInfo(plc));
                    SetAccountUserName(box, EncryptAes(GetAccountUserName(GetAccountAndPasswordInfo(plc)), protectionKey));
                    SetAccountPassword(box, EncryptAes(GetAccountPassword(GetAccountAndPasswordInfo(plc)), protectionKey));
                    // Written as drv_N_AccountAndPassword.xml, alongside the drv_N driver files of
                    // the same index.
                    XMLConvertUtil.SerializeToFile<AccountAndPasswordModel>((AccountAndPasswordModel)box, (string)CombinePath(GetPathString(driverDirectory), FormatString("drv_{0}_AccountAndPassword.xml", driverIndex)));
                }

                if (GetUaClientInfo(plc) != null)
                {
                    // Unlike the account clone above, the OPC UA credentials are encrypted on the
                    // model itself for serialization and the plain values are restored afterwards.
                    var plainUaUserName = GetOpcUaUserName(GetLoginCredentialInfo(GetUaClientInfo(plc)));
                    var plainUaPassword = GetOpcUaPassword(GetLoginCredentialInfo(GetUaClientInfo(plc)));
                    try
                    {
                    // The values are encrypted only when the authentication mode equals 1 and the
                    // build is not for a sub CPU. In every other case the model is serialized with
                    // its values unchanged.
                    if (GetAuthenticationMode(GetLoginCredentialInfo(GetUaClientInfo(plc))) == 1 && !IsBuildingForSubCpu(GetBuildServiceInstance()))
                    {
                        SetOpcUaUserName(GetLoginCredentialInfo(GetUaClientInfo(plc)), EncryptAes(GetOpcUaUserName(GetLoginCredentialInfo(GetUaClientInfo(plc))), protectionKey));
                        SetOpcUaPassword(GetLoginCredentialInfo(GetUaClientInfo(plc)), EncryptAes(GetOpcUaPassword(GetLoginCredentialInfo(GetUaClientInfo(plc))), protectionKey));
                    }
                    // The whole client model is written as drv_N.xml, using the same index as the
                    // PLC's driver files.
                    XMLConvertUtil.SerializeToFile<OPCUAClientModel>((OPCUAClientModel)GetUaClientInfo(plc), (string)CombinePath(GetPathString(driverDirectory), FormatString("drv_{0}.xml", driverIndex)));
                    }
                    finally
                    {
                        // Sitting in finally, the restore runs even if serialization throws, so
                        // the model is never left holding encrypted values.
                        SetOpcUaUserName(GetLoginCredentialInfo(GetUaClientInfo(plc)), plainUaUserName);
                        SetOpcUaPassword(GetLoginCredentialInfo(GetUaClientInfo(plc)), plainUaPassword);
                    }
                }
                // Incremented once per PLC, after all of its files are written. Because it is a
                // field, the next call starts where this one stopped.
                ++driverIndex;
            }

            // A set TraceEnabled flag is cleared only after all PLCs are packaged. An exception
            // thrown inside the loop leaves it set.
            if (AddressMapper.TraceEnabled)
            {
                AddressMapper.TraceEnabled = false;
            }
        }
        #endregion

        private void PackageGlobalConfig(GlobalConfigModel config, DirectoryName outputDirectory)
        {
            if (IsUploadEnabled(config) && IsDecompileEnabled(config))
            {
                return;
            }
            DirectoryName configDirectory = (DirectoryName)ResolveGlobalValue(GetPathString(outputDirectory));
            if (DirectoryExists2(fileService, configDirectory))
            {
                DeleteDirectoryFromFileSystem(fileService, configDirectory, true);
            }
        }

        #region 与串口设备相关的文件的生成
        /// <summary>
        /// Serial driver names use the port id rather than driverIndex, so port 1 yields drv_1.so,
        /// and driverIndex is not advanced here.
        /// </summary>
        private void PackageLocalConnection(LocalConnectionModel connection, IBuildContext context)
        {
            DirectoryName outputDirectory = (DirectoryName)GetOutputDirectory(context);
            foreach (PortModel port in connection.Ports)
            {
                // Ports marked unused get no driver files.
                if (!IsPortUsed(port))
                {
                    continue;
                }
                ModeType mode = GetPortMode(port);
                if (mode == ModeType.Server)
                {
                    DirectoryName serverDirectory = (DirectoryName)ResolveSystemValue(GetPathString(outputDirectory));
                    CreateDirectoryWithParser(fileService, serverDirectory, buildOptions);
                    ManufacturerConfig manufacturer = PLCConfigManager.GetManufacturerOfSerialPLC(GetPortPlcId(port));
                    IPlcConfiguration configuration = (IPlcConfiguration)GetSerialPlcConfiguration2(deviceConfigurationService, GetPortPlcId(port));
                    // The error is located under Devices, and the port id is handed on to
                    // ForwardHelperCall.
                    if (configuration == null)
                    {
                        LocationFrames error = new LocationFrames();
                        ApplyIdentityLocation(error, RootLocationTable.Devices);
                        ForwardHelperCall(GetPortId3(port), error);
                        throw error;
                    }
                    // The .dll is considered only when the build target name does not match the
                    // configuration's target; the .so below is copied in every case.
                    if (!IsTargetMatched(GetTargetName(GetBuildTarget(context)), GetConfigurationTarget(configuration)))
                    {
                        FileName driverLibrary = new FileName((string)CombinePath(GetManufacturerDirectory(manufacturer), ConcatStrings(GetDeviceConfigurationName(configuration), ".dll")));
                        if (FileExists2(fileService, driverLibrary))
                        {
                            CopyFileWithParser(fileService, driverLibrary, new FileName((string)CombinePath(GetPathString(serverDirectory), FormatString("drv_{0}.dll", GetPortId3(port)))), buildOptions, false);
                        }
                    }
                    CopyFileWithParser(fileService, new FileName((string)CombinePath(GetManufacturerDirectory(manufacturer), ConcatStrings(GetDeviceConfigurationName(configuration), ".so"))), new FileName((string)CombinePath(GetPathString(serverDirectory), FormatString("drv_{0}.so", GetPortId3(port)))), buildOptions, false);
                }
                else if (mode == ModeType.Client)
                {
                    // Client drivers come from the link directory's Service/Serial folder, not
                    // from a manufacturer folder, and go into a separate output folder.
                    DirectoryName clientDirectory = (DirectoryName)ResolveHelperObject(GetPathString(outputDirectory));
                    CreateDirectoryWithParser(fileService, clientDirectory, buildOptions);
                    IPlcConfiguration configuration = (IPlcConfiguration)GetSlaveSerialPlcConfiguration2(deviceConfigurationService, GetPortPlcId(port));
                    if (configuration == null)
                    {
                        LocationFrames error = new LocationFrames();
                        ApplyIdentityLocation(error, RootLocationTable.Devices);
                        ForwardHelperCall(GetPortId3(port), error);
                        throw error;
                    }
                    CopyFileWithParser(fileService, new FileName((string)CombinePathFour(GetPathString(GetLinkDirectory()), "Service", "Serial", ConcatStrings(GetDeviceConfigurationName(configuration), ".so"))), new FileName((string)CombinePath(GetPathString(clientDirectory), FormatString("drv_{0}.so", GetPortId3(port)))), buildOptions, false);
                    FileName driverLibrary = new FileName((string)CombinePathFour(GetPathString(GetLinkDirectory()), "Service", "Serial", ConcatStrings(GetDeviceConfigurationName(configuration), ".dll")));
                    if (FileExists2(fileService, driverLibrary))
                    {
                        CopyFileWithParser(fileService, driverLibrary, new FileName((string)CombinePath(GetPathString(clientDirectory), FormatString("drv_{0}.dll", GetPortId3(port)))), buildOptions, false);
                    }
                }
                else
                {
                    // Any mode other than Server or Client stops packaging; the parameter name
                    // reported is "model".
                    throw new InvalidEnumArgumentException("model", (int)GetPortMode(port), typeof(ModeType));
                }
            }
        }
        #endregion

        /// <summary>
        /// Ids 0 to 3 select Com1 to Com4; any other id leaves the location unchanged.
        /// </summary>
        private static void SetComPortLocation(int portId, object location)
        {
            switch (portId)
            {
                case 0:
                    {
                        ApplyTabItemLocation(location, DeviceLocationTable.Com1);
                        break;
                    }

                case 1:
                    {
                        ApplyTabItemLocation(location, DeviceLocationTable.Com2);
                        break;
                    }

                case 2:
                    {
                        ApplyTabItemLocation(location, DeviceLocationTable.Com3);
                        break;
                    }

                case 3:
                    {
                        ApplyTabItemLocation(location, DeviceLocationTable.Com4);
                        break;
                    }
            }
        }
    }
}
