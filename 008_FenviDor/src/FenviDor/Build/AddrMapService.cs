/*
 * Builds a project's address-mapping output. For each serial or Ethernet slave device whose PLC
 * configuration enables address mapping, it reads a .cfg list of mapping settings from the project
 * folder and writes a binary map head and map list into the bin directory. For each OPC UA service
 * it writes a server config JSON, an item JSON, a head and a list. Export gathers the .cfg paths
 * from the folder and from the project model, then passes each one to ExportAddrMapFile, which
 * takes the device Guid from the file name, checks IsAddrMapEnabled, and writes the head before
 * the list. Map entries compile an address into register parameters through
 * RegisterCompiler.BuildRegPrm and copy them field by field into a Reg.
 */
namespace FenviDor.Build
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using AddressCompiler;
    using AddressViews;
    using AddressWrapping;
    using BuildContexts;
    using BuildPipeline;
    using BuildSegments;
    using PathUtilities;

    using FenviDor.AddrMap;
    using FenviDor.Build.Common.Structs;
    using FenviDor.HMI.HMISetting.AddrMap;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Models.AddrMap;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Device.EthernetService;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI;
    using FenviDor.OPCUA;
    using FenviDor.Project;
    using FenviDor.Utility;

    using Newtonsoft.Json;
    using AddressViewModel = AddressViews.AddressViewModel;

    public class AddrMapService
    {
        /// <summary>
        /// The {0} in these name patterns is filled with the device's port id by GetBinFilePath, so
        /// each port gets its own head and list file under the bin directory.
        /// </summary>
        public static string SerialHeaderFileName = "Device\\Service\\Serial\\drv{0}_map_head";
        public static string EthernetHeaderFileName = "Device\\Service\\Ethernet\\drv{0}_map_head";
        public static string SerialMapFileName = "Device\\Service\\Serial\\drv{0}_map_list";
        public static string EthernetMapFileName = "Device\\Service\\Ethernet\\drv{0}_map_list";

        /// <summary>
        /// Relative folder inside the project directory that holds one "Serial{guid}.cfg" or
        /// "Ethernet{guid}.cfg" settings file per device.
        /// </summary>
        public const string FileName = @"HMI\System\AddrMap";

        /// <summary>
        /// These names have no {0} placeholder, so string.Format in GetBinFilePath leaves them
        /// unchanged and they resolve to the same bin path whatever the device.
        /// </summary>
        public static string OPCUAHeaderFileName = "Device\\Service\\Ethernet\\opcua_server_map_head";
        public static string OPCUAMapFileName = "Device\\Service\\Ethernet\\opcua_server_map_list";
        public static string OPCUServerConfigFileName = "Device\\Service\\Ethernet\\opcua_server.json";
        public static string OPCUAItemName = "Device\\Service\\Ethernet\\opcua_item.json";

        /// <summary>
        /// Creates the settings folder if it is missing, so the Directory.GetFiles call below works
        /// on a fresh project and returns an empty array.
        /// </summary>
        internal void Export(ProjectBuildContext buildContext)
        {
            var addrMapDirectory = this.GetProjectPath(AddrMapService.FileName);
            if (!Directory.Exists(addrMapDirectory))
            {
                Directory.CreateDirectory(addrMapDirectory);
            }

            // GetFiles returns paths combined with the project directory, the same form the loops
            // below build with Path.Combine. This lets the Contains checks recognise a file that
            // already exists.
            var arrays = Directory.GetFiles(this.GetProjectPath(AddrMapService.FileName));
            var projectModel = buildContext.Services.HmiProjectService().Model;
            var services = projectModel.ServiceInfo != null ? projectModel.ServiceInfo.EthernetServiceInfos : null;
            var usedPorts = projectModel.LocalConnectionInfo != null ? projectModel.LocalConnectionInfo.UsedPorts : null;

            // The file list is always completed from the project model, so a device with mapping
            // but no .cfg file yet still gets map files.
            if (services != null || usedPorts != null)
            {
                var list = arrays.ToList();
                var projectDirectory = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

                if (services != null)
                {
                    foreach (var service in services)
                    {
                        // OPC UA services are exported on their own. They never take part in the
                        // .cfg file list.
                        if (service.IsOPCUAService)
                        {
                            this.ExportOpcUaService(buildContext, service);
                            continue;
                        }

                        // An unknown PLCID falls back to the first Ethernet slave configuration.
                        // First() throws InvalidOperationException if that list is empty.
                        var plcConfig = PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(x => x.ID == service.PLCID)
                                        ?? PLCConfigManager.EthernetSlavePLCConfigs.First();

                        var str = "Ethernet" + service.DeviceId.ToString() + ".cfg";
                        str = Path.Combine((string)projectDirectory, AddrMapService.FileName, str);
                        // Devices with mapping disabled are not added, but a .cfg file already on
                        // disk for such a device is still in the array. ExportAddrMapFile then
                        // deletes it, because IsAddrMapEnabled returns false.
                        if (plcConfig.AddrMap != 1)
                        {
                            continue;
                        }

                        // Contains is an exact, case-sensitive string comparison against the
                        // folder listing, so a path added here is one with no file yet.
                        // ExportAddrMapFile then exports it with an empty setting list.
                        if (!arrays.Contains(str))
                        {
                            list.Add(str);
                        }
                    }
                }

                if (usedPorts != null)
                {
                    foreach (var usedPort in usedPorts)
                    {
                        // Same fallback as the Ethernet case: an unmatched PLCID uses the first
                        // serial slave configuration.
                        var plcConfig = PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(x => x.ID == usedPort.PLCID)
                                        ?? PLCConfigManager.SerialSlavePLCConfigs.First();

                        var str = "Serial" + usedPort.DeviceId.ToString() + ".cfg";
                        str = Path.Combine((string)projectDirectory, AddrMapService.FileName, str);
                        if (plcConfig.AddrMap != 1)
                        {
                            continue;
                        }

                        if (!arrays.Contains(str))
                        {
                            list.Add(str);
                        }
                    }
                }

                arrays = list.ToArray();
            }

            foreach (var file in arrays)
            {
                // The type is chosen by a substring test on the whole path. Any path containing
                // "Serial" is exported as serial and every other path as Ethernet.
                if (file.Contains("Serial"))
                {
                    this.ExportAddrMapFile(AddrMapType.Serial, buildContext, file);
                }
                else
                {
                    this.ExportAddrMapFile(AddrMapType.Ethernet, buildContext, file);
                }
            }
        }

        /// <summary>
        /// The order is config JSON, map head, item JSON, then map list. The node model is built
        /// once from the device id string and shared by the three node-based writers.
        /// </summary>
        private void ExportOpcUaService(ProjectBuildContext buildContext, EthernetServiceModel service)
        {
            this.WriteOpcUaServerConfig(buildContext, service);
            var deviceId = service.DeviceId;
            var nodeModel = new OPCUANodeModel(deviceId.ToString());
            this.WriteOpcUaMapHead(nodeModel, buildContext, service.DeviceId);
            this.WriteOpcUaItems(nodeModel, buildContext, service.DeviceId);
            this.WriteOpcUaMapList(nodeModel, buildContext, service.DeviceId);
        }

        /// <summary>
        /// Gives each Variable node a PlcRegIndex counting from 0 in enumeration order; other node
        /// classes get no DataType or index. For nodes [Object, Variable, Variable] the indices are
        /// none, "0" and "1". These match the slots WriteOpcUaMapList fills from the same Variable
        /// nodes.
        /// </summary>
        private void WriteOpcUaItems(OPCUANodeModel nodeModel, ProjectBuildContext buildContext, Guid deviceId)
        {
            var list = nodeModel.OPCUANodes;
            var useNodeList = new OPCUAItemList();
            var index = 0;
            foreach (var current in list)
            {
                var item = new OPCUAItem
                {
                    BrowseName = current.BrowseName,
                    NodeClass = current.NodeClass,
                    NodeId = current.NodeId,
                    Organizes = current.Organizes
                };

                if (string.Equals(current.NodeClass, OPCUANodeType.Variable.ToString()))
                {
                    item.DataType = current.DataType;
                    item.PlcRegIndex = index.ToString();
                    index++;
                }

                useNodeList.Items.Add(item);
            }

            // The whole item list is serialized as one JSON document and written as a single line
            // by WriteTextFile.
            var str = JsonConvert.SerializeObject(useNodeList);
            var fileName = this.GetBinFilePath(AddrMapService.OPCUAItemName, buildContext, deviceId);
            this.WriteTextFile(fileName, str);
        }

        private void WriteOpcUaServerConfig(ProjectBuildContext buildContext, EthernetServiceModel service)
        {
            // The service's OPC UA configuration object is serialized unchanged. No validation
            // takes place here.
            var jsonString = JsonConvert.SerializeObject(service.OPCUAConfigInfo);
            var path = this.GetBinFilePath(AddrMapService.OPCUServerConfigFileName, buildContext, service.DeviceId);
            this.WriteTextFile(path, jsonString);
        }

        private void WriteTextFile(string path, string text)
        {
            // FileMode.Create replaces any existing file. The target directory must already exist,
            // or the FileStream constructor throws DirectoryNotFoundException.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                // Encoding.UTF8 makes the StreamWriter emit a byte-order mark before the text, and
                // WriteLine adds a trailing newline.
                using (var writer = new StreamWriter(stream, Encoding.UTF8))
                {
                    writer.WriteLine(text);
                }
            }
        }

        public void Check(FenviDor.Hmi.Rule.IRuleContext ruleContext, FenviDor.Locating.Location parentLocation)
        {
            var path = this.GetProjectPath(AddrMapService.FileName);
            // With no settings folder there is nothing to check, so no rule results are added.
            if (Directory.Exists(path))
            {
                new AddrMapFileChecker(Directory.GetFiles(path)).Check(ruleContext, parentLocation);
            }
        }

        private void ExportAddrMapFile(AddrMapType addrMapType, ProjectBuildContext buildContext, string fileName)
        {
            // Only the last backslash-separated segment is parsed. "Ethernet" or "Serial" and
            // ".cfg" are removed, so "Ethernet{guid}.cfg" leaves just the Guid text. A file whose
            // remaining name is not a Guid is skipped without output.
            var pathParts = fileName.Split(new[] { '\\' });
            Guid result;
            if (!Guid.TryParse(
                    pathParts[pathParts.Length - 1].Replace(addrMapType.ToString(), string.Empty).Replace(".cfg", string.Empty),
                    out result))
            {
                return;
            }

            if (!this.IsAddrMapEnabled(result, buildContext, addrMapType))
            {
                // File.Delete does not throw when the path does not exist, so this also covers a
                // path that was only added from the project model.
                File.Delete(fileName);
                return;
            }

            AddressMapSettingDataList addressMapSettingDataList;
            if (File.Exists(fileName))
            {
                // The settings are loaded with DataContractSerializer. A file added from the
                // project model but not on disk takes the else branch and yields an empty list,
                // giving a head with MapPcs 0 and an empty map list.
                addressMapSettingDataList = new AddressMapSettingDataList(DataContractSerializerHelper.LoadDto<IEnumerable<AddressMapSettingDto>>(fileName));
            }
            else
            {
                addressMapSettingDataList = new AddressMapSettingDataList(new List<AddressMapSettingDto>());
            }

            // The head is written first. If WriteAddrMapList throws or returns early for a device
            // without a PLC id, the head file stays on disk without its list.
            this.WriteAddrMapHead(addressMapSettingDataList, addrMapType, buildContext, result);
            this.WriteAddrMapList(addressMapSettingDataList, addrMapType, buildContext, result);
        }

        internal void Export()
        {
            // Parameterless entry point: resolves a build context from the IoC container and
            // attaches the current project file before running the normal export.
            var build = Torvoto.Infrastructure.IoC.Resolve<ProjectBuildContext>();
            build.AttachProject(FsProjectService.CurrentProject.FileName);
            this.Export(build);
        }

        private void WriteOpcUaMapList(OPCUANodeModel nodeModel, ProjectBuildContext buildContext, Guid deviceId)
        {
            var services = buildContext.Services;
            // Without a PLC id for the device, no list file is written, although the config, head
            // and item files already were.
            var plcId = services.HmiProjectService().GetPLCIdByDeviceId(deviceId);
            if (!plcId.HasValue)
            {
                return;
            }

            var mapList = new FenviDor.Build.AddrMap.MapList();
            // Only Variable nodes are mapped, and the array is sized to their count. Slot i
            // therefore holds the register for the node that WriteOpcUaItems gave PlcRegIndex i.
            var nodes = nodeModel.OPCUANodes.Where(x => x.NodeClass == OPCUANodeType.Variable.ToString()).ToList();
            mapList.Maps = new FenviDor.Build.AddrMap.AddrMap[nodes.Count];
            var index = 0;
            foreach (var node in nodes)
            {
                // A node whose address cannot be deserialized or compiled raises its error, so no
                // map list with shifted entries against PlcRegIndex is written.
                try
                {
                    if (node.NodeClass == OPCUANodeType.Object.ToString())
                    {
                        continue;
                    }

                    // Each node stores its address as JSON. It is loaded into a child selector
                    // whose ConditionModel decides whether the bit or the word address is used.
                    var dto = JsonConvert.DeserializeObject<OPCUAAddressInfoDto>(node.AddressInfo);
                    var selectorInfo = OPCUAAddressSelectorInfo.CreateAsChild();
                    selectorInfo.LoadFromDto(dto);

                    object address;
                    if (selectorInfo.ConditionModel == FenviDor.Hmi.Address.AddressType.Bit)
                    {
                        address = selectorInfo.BitAddressInfo;
                    }
                    else
                    {
                        address = selectorInfo.WordAddressInfo;
                    }

                    // The selected address must implement IAddress, or the cast throws
                    // InvalidCastException. It is wrapped as a Word-width device address before
                    // compilation.
                    var deviceAddress = new DeviceAddress(
                        (IAddress)address,
                        services.HmiProjectService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache(),
                        default(int?),
                        false,
                        false,
                        0u,
                        AddressWidthType.Word);

                    // The compiled register parameters are copied one to one into the Reg below,
                    // the same mapping that BuildPlcReg uses for serial and Ethernet entries.
                    var regPrm = RegisterCompiler.BuildRegPrm(
                        deviceAddress,
                        services.HmiProjectService(),
                        services.ProjectSettingsService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache(),
                        deviceAddress.IsReadOnly());

                    var addrMap = new FenviDor.Build.AddrMap.AddrMap();
                    var reg = new FenviDor.Build.AddrMap.Reg
                    {
                        Flag = regPrm._flag,
                        Flag2 = regPrm.Flag2,
                        ServerId = regPrm._serverId,
                        PortNo = regPrm._portNo,
                        PLCNo = regPrm._plcNo,
                        RegType = regPrm._regType,
                        RegId = regPrm._regId,
                        Width = regPrm._width,
                        Addr = regPrm._addr,
                        SubRegId = regPrm._subRegId,
                        SubAddr = regPrm._subAddr
                    };
                    addrMap.PlcReg = reg;
                    mapList.Maps[index] = addrMap;
                    index++;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            mapList.Write(this.GetBinFilePath(AddrMapService.OPCUAMapFileName, buildContext, deviceId));
        }

        private void WriteOpcUaMapHead(OPCUANodeModel nodeModel, ProjectBuildContext buildContext, Guid deviceId)
        {
            var mapHead = new FenviDor.Build.AddrMap.MapHead();
            // PortAmout is taken from the length of one BuildComParams result, and ComParams from
            // a second call that rebuilds the segments.
            var comParams = this.BuildComParams(buildContext);
            mapHead.PortAmout = Convert.ToUInt16(comParams.Length);
            // MapPcs counts only Variable nodes, matching the entries of the map list.
            mapHead.MapPcs = Convert.ToUInt16(nodeModel.OPCUANodes.Count(x => x.NodeClass == OPCUANodeType.Variable.ToString()));
            mapHead.ComParams = this.BuildComParams(buildContext);
            mapHead.Write(this.GetBinFilePath(AddrMapService.OPCUAHeaderFileName, buildContext, deviceId));
        }

        private void WriteAddrMapHead(AddressMapSettingDataList settings, AddrMapType addrMapType, ProjectBuildContext buildContext, Guid deviceId)
        {
            var mapHead = new FenviDor.Build.AddrMap.MapHead();
            var comParams = this.BuildComParams(buildContext);
            mapHead.PortAmout = Convert.ToUInt16(comParams.Length);
            // MapPcs equals the number of settings, which is also the number of entries
            // WriteAddrMapList writes for the same list.
            mapHead.MapPcs = Convert.ToUInt16(settings.Count);
            mapHead.ComParams = this.BuildComParams(buildContext);

            // Only Serial and Ethernet produce a head file; any other AddrMapType value writes
            // nothing.
            if (addrMapType == AddrMapType.Serial)
            {
                mapHead.Write(this.GetBinFilePath(AddrMapService.SerialHeaderFileName, buildContext, deviceId));
            }
            else if (addrMapType == AddrMapType.Ethernet)
            {
                mapHead.Write(this.GetBinFilePath(AddrMapService.EthernetHeaderFileName, buildContext, deviceId));
            }
        }

        private ComPrm[] BuildComParams(IBuildContext buildContext)
        {
            // Builds the project's segments anew on every call and returns their communication
            // parameter references as an array.
            return new SegmentBuilder().Build(buildContext).References.ToArray();
        }

        private void WriteAddrMapList(AddressMapSettingDataList settings, AddrMapType addrMapType, ProjectBuildContext buildContext, Guid deviceId)
        {
            // Any failure is raised to the caller, while the head file has already been written.
            try
            {
                var plcId = buildContext.Services.HmiProjectService().GetPLCIdByDeviceId(deviceId);
                if (!plcId.HasValue)
                {
                    return;
                }

                var mapList = new FenviDor.Build.AddrMap.MapList();
                // One entry per setting, in the setting list's order, so entry positions match
                // MapPcs in the head.
                mapList.Maps = new FenviDor.Build.AddrMap.AddrMap[settings.Count];
                var index = 0;
                foreach (var info in settings)
                {
                    var addrMap = new FenviDor.Build.AddrMap.AddrMap();
                    // Length and MainAddress must fit in 0 to 65535, and the byte-order and
                    // read/write values below in 0 to 255. Otherwise Convert throws
                    // OverflowException, which leaves this method with no list written.
                    addrMap.Width = Convert.ToUInt16(info.Length);
                    addrMap.Addr = Convert.ToUInt16(info.MainAddress);

                    var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                    // The register is looked up by RegId among the slave registers of the device's
                    // PLC. If no register matches, regInfo is null and the accesses below
                    // (GetRegType, RegisterId) throw NullReferenceException, which the catch
                    // passes on.
                    var regInfo = deviceService.GetSlaveRegInfosByDeviceId(plcId.Value).FirstOrDefault(p => p.Id == info.RegId);

                    addrMap.RegType = GetRegType(regInfo);
                    addrMap.RegId = Convert.ToUInt16(regInfo.RegisterId);
                    // Word byte order, DWord byte order and read/write type are stored as single
                    // bytes in the entry.
                    addrMap.DataTypeW = Convert.ToByte(info.WordByteOrder);
                    addrMap.DataTypeDw = Convert.ToByte(info.DWordByteOrder);
                    addrMap.ReadWrite = Convert.ToByte(info.ReadWriteType);
                    // The setting's MapAddress is compiled to the PLC-side register the device
                    // reads or writes for this mapped slave address.
                    addrMap.PlcReg = BuildPlcReg(buildContext, info.MapAddress);
                    mapList.Maps[index] = addrMap;
                    index++;
                }

                // The list file uses the pattern that matches the head, so both share the port id
                // in their names.
                switch (addrMapType)
                {
                    case AddrMapType.Serial:
                        mapList.Write(this.GetBinFilePath(AddrMapService.SerialMapFileName, buildContext, deviceId));
                        break;
                    case AddrMapType.Ethernet:
                        mapList.Write(this.GetBinFilePath(AddrMapService.EthernetMapFileName, buildContext, deviceId));
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Packs the register's value width into the low bits and its addressing mode into the high
        /// bits of one byte. A Word-wide register with Byte addressing gives 2 | 16 = 18, and a
        /// DWord-wide one with Word addressing gives 4 | 32 = 36. Unknown enum values throw
        /// InvalidOperationException instead of producing a byte.
        /// </summary>
        private static byte GetRegType(IRegister register)
        {
            int width;
            switch (register.AddressWidth)
            {
                case AddressWidthType.Bit:
                    width = 0;
                    break;
                case AddressWidthType.Word:
                    width = 2;
                    break;
                case AddressWidthType.DWord:
                    width = 4;
                    break;
                default:
                    throw new InvalidOperationException("未知的位宽：" + register.AddressWidth.ToString());
            }

            var regType = Convert.ToByte(width);
            switch (register.MainAddressingMode)
            {
                case AddressingModeType.Bit:
                    // Bit addressing adds no bits, so a Bit-wide register with Bit addressing
                    // encodes as 0.
                    regType |= 0;
                    break;
                case AddressingModeType.Byte:
                    regType |= 16;
                    break;
                case AddressingModeType.Word:
                    regType |= 32;
                    break;
                case AddressingModeType.DWord:
                    regType |= 64;
                    break;
                case AddressingModeType.QWord:
                    regType |= 128;
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode.ToString());
            }

            return regType;
        }

        private static FenviDor.Build.AddrMap.Reg BuildPlcReg(ProjectBuildContext buildContext, object mapAddress)
        {
            var services = buildContext.Services;
            bool flag;
            // mapAddress must implement INewAddress, or the cast throws InvalidCastException. The
            // view model's main view is what gets compiled; the out flag is not used further.
            var viewModel = new AddressViewModel(
                (INewAddress)mapAddress,
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache(),
                out flag,
                false,
                default(MultiBitCombineDataType?),
                default(int?),
                false);

            var regPrm = RegisterCompiler.BuildRegPrm(
                viewModel.MainView(),
                services.HmiProjectService(),
                services.ProjectSettingsService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache(),
                viewModel.MainView().IsReadOnly());

            return new FenviDor.Build.AddrMap.Reg
            {
                Flag = regPrm._flag,
                Flag2 = regPrm.Flag2,
                ServerId = regPrm._serverId,
                PortNo = regPrm._portNo,
                PLCNo = regPrm._plcNo,
                RegType = regPrm._regType,
                RegId = regPrm._regId,
                Width = regPrm._width,
                Addr = regPrm._addr,
                SubRegId = regPrm._subRegId,
                SubAddr = regPrm._subAddr
            };
        }

        /// <summary>
        /// Applies the same rule Export uses to build its file list: the device must exist in the
        /// model, and its PLC configuration, or the first one as fallback, must have AddrMap equal
        /// to 1.
        /// </summary>
        private bool IsAddrMapEnabled(Guid deviceId, ProjectBuildContext buildContext, AddrMapType addrMapType)
        {
            var projectModel = buildContext.Services.HmiProjectService().Model;

            if (addrMapType == AddrMapType.Ethernet)
            {
                var ethernetServices = projectModel.ServiceInfo?.EthernetServiceInfos;
                var device = ethernetServices?.FirstOrDefault(p => p.DeviceId == deviceId);
                if (device == null)
                {
                    return false;
                }

                var ethernetConfig = PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(x => x.ID == device.PLCID)
                                     ?? PLCConfigManager.EthernetSlavePLCConfigs.First();
                return ethernetConfig.AddrMap == 1;
            }

            // Every type other than Ethernet is checked against the serial ports.
            var ports = projectModel.LocalConnectionInfo?.UsedPorts;
            var port = ports?.FirstOrDefault(p => p.DeviceId == deviceId);
            if (port == null)
            {
                return false;
            }

            var serialConfig = PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(x => x.ID == port.PLCID)
                               ?? PLCConfigManager.SerialSlavePLCConfigs.First();
            return serialConfig.AddrMap == 1;
        }

        /// <summary>
        /// A label address is resolved through its label, but only when the label id is set and
        /// known to the label service. A plain address uses its raw device id. Guid.Empty is
        /// returned when neither gives a device.
        /// </summary>
        private Guid GetAddressDeviceId(AddressData address)
        {
            var serviceContainer = HmiServices.ProjectService.CurrentProject.Services;
            var deviceId = Guid.Empty;

            if (address.IsLabelAddress)
            {
                var labelId = address.AddressLabelId;
                if (labelId.HasValue
                    && serviceContainer.AddressLabelService.Labels.Contains(labelId.Value))
                {
                    var labelAddress = serviceContainer.AddressLabelService.GetAddressLabelIdByLableId(labelId.Value);
                    deviceId = labelAddress.DeviceId;
                }
            }
            else
            {
                var rawDeviceId = address.Raw.DeviceId;
                if (rawDeviceId.HasValue)
                {
                    deviceId = rawDeviceId.Value;
                }
            }

            return deviceId;
        }

        private string GetProjectPath(string relativePath)
        {
            var projectDirectory = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
            // Resolves relative to the currently open project, not to a build context's project
            // directory.
            return Path.Combine((string)projectDirectory, relativePath);
        }

        /// <summary>
        /// The port id, not the device Guid, goes into the name. For the pattern
        /// "Device\Service\Serial\drv{0}_map_head" and port id 2, the result is
        /// bin\Device\Service\Serial\drv2_map_head.
        /// </summary>
        private string GetBinFilePath(string fileNameFormat, ProjectBuildContext buildContext, Guid deviceId)
        {
            var binDirectory = PathProvider.BinDirectory((string)buildContext.GetProjectDirectory());
            var portId = buildContext.Services.HmiProjectService().GetPortId(deviceId);
            return Path.Combine((string)binDirectory, string.Format(fileNameFormat, portId));
        }
    }
}
