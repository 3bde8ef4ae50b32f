/*
 * Builds the address-map output of an HMI project: for each device with address mapping enabled,
 * it writes a header file and a map list file under the device service folders, using the settings
 * kept as .cfg files in HMI\System\AddrMap. Export lists that folder and adds the expected .cfg
 * paths of enabled devices that have no file yet. It then sends each path to ExportAddrMap, which
 * reads the device Guid from the file name, deletes the file if mapping is off, and otherwise
 * writes the header and then the map list. Ethernet services in OPCUA mode skip the .cfg step.
 * They get a server JSON, an item JSON, a header and a map list built from the same ordered node
 * list. Output names are formatted with the port id of the device, and Check hands the folder's
 * files to a checker.
 */
using BuildContexts;
using Converters4;
using FenviDor.AddrMap;
using FenviDor.Build.AddrMap;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.AddrMap;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.HMI.HMISetting.AddrMap;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.OPCUA;
using FenviDor.Project;
using FenviDor.Utility;
using Newtonsoft.Json;
using ProjectBuildSupport;
using VariableFactories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build
{
    /// <summary>
    /// 地址表服务。
    /// </summary>
    public class AddrMapService
    {
        /// <summary>
        /// 线路头文件名。
        /// </summary>
        public static string SerialHeaderFileName = "Device\\Service\\Serial\\drv{0}_map_head";

        /// <summary>
        /// 以太网头文件名。
        /// </summary>
        public static string EthernetHeaderFileName = "Device\\Service\\Ethernet\\drv{0}_map_head";

        /// <summary>
        /// 系列地图文件名。
        /// </summary>
        public static string SerialMapFileName = "Device\\Service\\Serial\\drv{0}_map_list";

        /// <summary>
        /// 以太网地图文件名。
        /// </summary>
        public static string EthernetMapFileName = "Device\\Service\\Ethernet\\drv{0}_map_list";

        /// <summary>
        /// 文件名。
        /// </summary>
        public const string FileName = "HMI\\System\\AddrMap";

        /// <summary>
        /// OPCUAHeader文件名。
        /// </summary>
        public static string OPCUAHeaderFileName = "Device\\Service\\Ethernet\\opcua_server_map_head";
        /// <summary>
        /// OPCUA网卡地址文件名。
        /// </summary>
        public static string OPCUAMapFileName = "Device\\Service\\Ethernet\\opcua_server_map_list";
        /// <summary>
        /// OPCUAServer配置文件名。
        /// </summary>
        public static string OPCUServerConfigFileName = "Device\\Service\\Ethernet\\opcua_server.json";
        /// <summary>
        /// OPCUA点位表文件名
        /// </summary>
        public static string OPCUAItemName = "Device\\Service\\Ethernet\\opcua_item.json";

        /// <summary>
        /// 根据本地连接信息配置中的端口、以太网服务信息中的配置以及OPCUA信息中的配置，
        /// 生成工程的所有设备的地址表，生成头文件、设备配置文件。
        /// </summary>
        internal void Export(BuildProjectController buildContext)
        {
            // This folder is resolved against the current project from HmiServices, while the
            // output files are resolved by BuildFullFileName against the build context's project
            // directory.
            string addrMapDirectory = GetFullPath(FileName);
            if (!Directory.Exists(addrMapDirectory))
            {
                Directory.CreateDirectory(addrMapDirectory);
            }

            // GetFiles returns full paths for every file in the folder, not only .cfg files. Names
            // that do not parse to a Guid are skipped later in ExportAddrMap.
            var existingAddrTableFiles = Directory.GetFiles(addrMapDirectory);
            var projectModel = buildContext.Services.GetHmiProjectBuilder().Model;
            // Either the service list or the port list may be missing.
            var ethernetServices = projectModel.ServiceInfo?.EthernetServiceInfos;

            var connectPorts = projectModel.LocalConnectionInfo?.UsedPorts;

            // The missing-file pass runs whenever there are Ethernet services or used serial
            // ports, and adds only the files not already in the folder.
            if (ethernetServices != null || connectPorts != null)
            {
                // The list starts with every file already on disk, so the additions below only
                // extend it.
                List<string> list = existingAddrTableFiles.ToList();
                DirectoryName projectDirectory = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

                if (ethernetServices != null)
                {
                    foreach (var service in ethernetServices)
                    {
                        // OPCUA模式直接生成OPCUA要求的点位表及网卡下发的地址表
                        if (service.IsOPCUAService)
                        {
                            // OPCUA services write their files directly from the service model and
                            // have no .cfg settings file.
                            ExportOPCUAModeFile(buildContext, service);
                            continue;
                        }

                        // If no config matches the service's PLCID, the first Ethernet config is
                        // used. First throws if the config list is empty.
                        var config = PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(x => x.ID == service.PLCID)
                            ?? PLCConfigManager.EthernetSlavePLCConfigs.First();
                        // The Guid's default ToString gives names like
                        // Ethernet01234567-89ab-cdef-0123-456789abcdef.cfg, which ExportAddrMap
                        // turns back into a Guid by removing the prefix and extension.
                        string name = $"Ethernet{service.DeviceId}.cfg";
                        string item = Path.Combine((string)projectDirectory, AddrMapService.FileName, name);
                        // Contains is an exact string match against the paths from GetFiles, so
                        // the path built here must have the same form to count as already present.
                        if (config.AddrMap == 1 && !existingAddrTableFiles.Contains(item))
                        {
                            list.Add(item);
                        }
                    }
                }

                if (connectPorts != null)
                {
                    foreach (var usedPort in connectPorts)
                    {
                        // Uses the same fallback as the Ethernet loop, applied to the serial
                        // configs.
                        var config = PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(x => x.ID == usedPort.PLCID)
                            ?? PLCConfigManager.SerialSlavePLCConfigs.First();
                        string name = $"Serial{usedPort.DeviceId}.cfg";
                        string item = Path.Combine((string)projectDirectory, AddrMapService.FileName, name);
                        if (config.AddrMap == 1 && !existingAddrTableFiles.Contains(item))
                        {
                            list.Add(item);
                        }
                    }
                }

                // The array can now hold paths of files that do not exist yet. ExportAddrMap
                // treats them as empty settings lists.
                existingAddrTableFiles = list.ToArray();
            }

            foreach (string file in existingAddrTableFiles)
            {
                // The test looks at the whole path, not only the file name. Any other path,
                // including the name-derived ones added above, goes to the Ethernet branch.
                if (file.Contains("Serial"))
                {
                    ExportAddrMap(AddrMapType.Serial, buildContext, file);
                }
                else
                {
                    ExportAddrMap(AddrMapType.Ethernet, buildContext, file);
                }
            }
        }

        /// <summary>
        /// 导出OPCUA配置
        /// </summary>
        /// <param name="buildContext"></param>
        /// <param name="svcModel"></param>
        private void ExportOPCUAModeFile(BuildProjectController buildContext, EthernetServiceModel svcModel)
        {
            // The node model is built once and shared by the steps below. The header, item JSON
            // and map list all filter Variable nodes in the same enumeration order, so PlcRegIndex
            // n in the item JSON refers to Maps[n] in the map list.
            BuildOPCUAConfigJsonFile(buildContext, svcModel);
            OPCUANodeModel opcuaNode = new OPCUANodeModel(svcModel.DeviceId.ToString());
            BuildOPCUAMapHeaderFile(opcuaNode, buildContext, svcModel.DeviceId);
            BuildOPCUANodesJsonFile(opcuaNode, buildContext, svcModel.DeviceId);
            BuildOPCUANodesMapFiles(opcuaNode, buildContext, svcModel.DeviceId);
        }

        /// <summary>
        /// 生成OPCUA运行点位表
        /// </summary>
        /// <param name="opcuaNode"></param>
        /// <param name="buildContext"></param>
        /// <param name="deviceId"></param>
        private void BuildOPCUANodesJsonFile(
            OPCUANodeModel opcuaNode,
            BuildProjectController buildContext,
            Guid deviceId)
        {
            // Every node, Variable or not, becomes an item so the item JSON keeps the node tree
            // through BrowseName, NodeId and Organizes.
            var opcuaModel = new OPCUAItemList();
            int i = 0;
            foreach (var model in opcuaNode.OPCUANodes)
            {
                OPCUAItem item = new OPCUAItem()
                {
                    BrowseName = model.BrowseName,
                    NodeClass = model.NodeClass,
                    NodeId = model.NodeId,
                    Organizes = model.Organizes,
                };

                // Only Variable nodes get a DataType and a register index. For nodes Object,
                // Variable, Object, Variable the indices are "0" and "1", and the Object items
                // leave both fields unset.
                if (model.NodeClass == OPCUANodeType.Variable.ToString())
                {
                    item.DataType = model.DataType;
                    item.PlcRegIndex = (i++).ToString();
                }

                opcuaModel.Items.Add(item);
            }

            string content = JsonConvert.SerializeObject(opcuaModel);
            // OPCUAItemName has no {0} placeholder, so string.Format returns it unchanged and the
            // port id does not appear in this path.
            string savePath = BuildFullFileName(OPCUAItemName, buildContext, deviceId);
            WriteBuffTextToFile(savePath, content);
        }


        /// <summary>
        /// 生成OPCUA的server.json文件
        /// </summary>
        /// <param name="buildContext"></param>
        /// <param name="svcModel"></param>
        private void BuildOPCUAConfigJsonFile(BuildProjectController buildContext, EthernetServiceModel svcModel)
        {
            // OPCUAConfigInfo is serialized as it stands with default Newtonsoft settings.
            string content = JsonConvert.SerializeObject(svcModel.OPCUAConfigInfo);
            string savePath = BuildFullFileName(OPCUServerConfigFileName, buildContext, svcModel.DeviceId);
            WriteBuffTextToFile(savePath, content);
        }

        /// <summary>
        /// 生成OPCUA运行时点位与写网卡寄存器地址对应关系表
        /// </summary>
        /// <param name="opcuaNode"></param>
        /// <param name="buildContext"></param>
        /// <param name="deviceId"></param>
        private void BuildOPCUANodesMapFiles(OPCUANodeModel opcuaNode, BuildProjectController buildContext, Guid deviceId)
        {
            var services = buildContext.Services;
            var deviceService = services.GetHmiProjectBuilder();
            var id = deviceService.GetPLCIdByDeviceId(deviceId);
            // Without a PLC id no map list is written, but the server JSON, header and item JSON
            // have already been written by then.
            if (!id.HasValue)
            {
                return;
            }

            var opcuaMap = new MapList();
            // This is the same Variable filter used for the header's MapPcs and for PlcRegIndex,
            // so the array length equals that count.
            var opcuaNodeMaps = opcuaNode.OPCUANodes.Where(p => p.NodeClass == OPCUANodeType.Variable.ToString()).ToList();
            opcuaMap.Maps = new AddrMap.AddrMap[opcuaNodeMaps.Count];

            int i = 0;
            foreach (var model in opcuaNodeMaps)
            {
                try
                {
                    // Each node keeps its address as a JSON string, which is turned back into an
                    // address selector here.
                    var address = JsonConvert.DeserializeObject<OPCUAAddressInfoDto>(model.AddressInfo);
                    OPCUAAddressSelectorInfo addressInfo = OPCUAAddressSelectorInfo.CreateAsChild();
                    addressInfo.LoadFromDto(address);

                    IAddress selectedAddress;
                    // The selector's condition decides whether the bit address or the word address
                    // is mapped.
                    if (addressInfo.ConditionModel == AddressType.Bit)
                    {
                        selectedAddress = addressInfo.BitAddressInfo;
                    }
                    else
                    {
                        selectedAddress = addressInfo.WordAddressInfo;
                    }

                    var addressContext = new AddressContext(
                        selectedAddress,
                        deviceService,
                        services.GetAddressLabelService(),
                        services.GetAddressService(),
                        services.GetTagLibraryUpdater(),
                        null,
                        false,
                        false,
                        0u,
                        AddressWidthType.Word);

                    // BuildRegPrm turns the resolved address into the raw register parameters the
                    // runtime needs. Whether the flag is included comes from the address context.
                    RegPrm structs = RegisterAddressBuilder.BuildRegPrm(
                        addressContext,
                        deviceService,
                        services.GetDeviceTagService(),
                        services.GetAddressLabelService(),
                        services.GetAddressService(),
                        services.GetTagLibraryUpdater(),
                        addressContext.IsFlagEnabled());

                    // Only PlcReg is filled for OPCUA entries. Width, Addr, RegType and the other
                    // map fields stay at their defaults, unlike the entries from ExportMapList.
                    AddrMap.AddrMap map = new AddrMap.AddrMap();
                    AddrMap.Reg reg = new AddrMap.Reg()
                    {
                        Flag = structs._flag,
                        Flag2 = structs.Flag2,
                        ServerId = structs._serverId,
                        PortNo = structs._portNo,
                        PLCNo = structs._plcNo,
                        RegType = structs._regType,
                        RegId = structs._regId,
                        Width = structs._width,
                        Addr = structs._addr,
                        SubRegId = structs._subRegId,
                        SubAddr = structs._subAddr
                    };

                    map.PlcReg = reg;
                    opcuaMap.Maps[i] = map;
                    i++;
                }
                catch (Exception)
                {
                    // A node whose address cannot be deserialized or built raises its error, so no
                    // map list with entries shifted against PlcRegIndex is written.
                    throw;
                }
            }

            // The list is written only after every Variable node has converted, so the file always
            // has MapPcs entries.
            opcuaMap.Write(BuildFullFileName(OPCUAMapFileName, buildContext, deviceId));
        }

        /// <summary>
        /// 生成OPCUA的点位表对应的地址表头文件
        /// </summary>
        /// <param name="opcuaNode"></param>
        /// <param name="buildContext"></param>
        /// <param name="deviceId"></param>
        private void BuildOPCUAMapHeaderFile(OPCUANodeModel opcuaNode, BuildProjectController buildContext, Guid deviceId)
        {
            var head = new MapHead();
            ComPrm[] comPrms = GetComPrms(buildContext);
            // PortAmout is the number of communication parameter entries built from the project
            // segment.
            head.PortAmout = Convert.ToUInt16(comPrms.Length);
            // MapPcs counts only Variable nodes, matching the map list. Convert.ToUInt16 throws for
            // more than 65535.
            head.MapPcs = Convert.ToUInt16(opcuaNode.OPCUANodes.Count(p => p.NodeClass == OPCUANodeType.Variable.ToString()));
            head.ComParams = GetComPrms(buildContext);

            head.Write(BuildFullFileName(OPCUAHeaderFileName, buildContext, deviceId));
        }

        /// <summary>
        /// 导出完整的地址表到HMI\System\AddrMap目录。
        /// </summary>
        internal void Export()
        {
            // Standalone entry point: it resolves a build controller from the IoC container,
            // initializes it with the current project file, and then runs the full export.
            BuildProjectController context = Infrastructure.IoC.Resolve<BuildProjectController>();
            context.Initialize(FsProjectService.CurrentProject.FileName);
            Export(context);
        }

        /// <summary>
        /// 根据地址表文件导出设备的头文件和地址表。
        /// </summary>
        /// <param name="addrMapType"></param>
        /// <param name="buildContext"></param>
        /// <param name="filePath"></param>
        private void ExportAddrMap(AddrMapType addrMapType, BuildProjectController buildContext, string filePath)
        {
            // The split is on backslash only, and the last part is taken as the file name.
            string[] parts = filePath.Split(new char[] { '\\' });
            Guid deviceId;
            // For "Serial{guid}.cfg" with type Serial, removing "Serial" and ".cfg" leaves the
            // Guid text. Other names fail TryParse and the file is left untouched.
            if (!Guid.TryParse(parts[parts.Length - 1].Replace(addrMapType.ToString(), "").Replace(".cfg", ""), out deviceId))
            {
                return;
            }

            // This uses the same enabled rule as Export, so in practice it removes leftover .cfg
            // files of devices that were removed or whose config no longer maps addresses. No
            // header or list is written for them.
            if (!IsAddrMapEnabled(deviceId, buildContext, addrMapType))
            {
                File.Delete(filePath);
                return;
            }

            AddressMapSettingDataList settingDataList;
            if (File.Exists(filePath))
            {
                // The settings file is read through a DataContract helper as a sequence of
                // AddressMapSettingDto.
                settingDataList = new AddressMapSettingDataList(DataContractSerializerHelper.LoadDto<IEnumerable<AddressMapSettingDto>>(filePath));
            }
            else
            {
                // Paths added by Export for enabled devices without a file end up here. They
                // produce a header with MapPcs 0 and an empty map list.
                settingDataList = new AddressMapSettingDataList(new List<AddressMapSettingDto>());
            }

            // The header is written before the list, so a failure while building the list leaves
            // the new header next to whatever map list was there before.
            ExportMapHead(settingDataList, addrMapType, buildContext, deviceId);
            ExportMapList(settingDataList, addrMapType, buildContext, deviceId);
        }

        /// <summary>
        /// 生成地址表头文件
        /// </summary>
        /// <param name="settingDataList"></param>
        /// <param name="addrMapType"></param>
        /// <param name="buildContext"></param>
        /// <param name="deviceId"></param>
        private void ExportMapHead(AddressMapSettingDataList settingDataList, AddrMapType addrMapType, BuildProjectController buildContext, Guid deviceId)
        {
            MapHead head = new MapHead();
            ComPrm[] comPrms = GetComPrms(buildContext);
            head.PortAmout = Convert.ToUInt16(comPrms.Length);
            // MapPcs is the number of settings entries, which is also the length of Maps in
            // ExportMapList. Convert.ToUInt16 throws above 65535.
            head.MapPcs = Convert.ToUInt16(settingDataList.Count);
            head.ComParams = GetComPrms(buildContext);

            // Only Serial and Ethernet produce a header, and any other type writes nothing.
            if (addrMapType == AddrMapType.Serial)
            {
                head.Write(BuildFullFileName(SerialHeaderFileName, buildContext, deviceId));
            }
            else if (addrMapType == AddrMapType.Ethernet)
            {
                head.Write(BuildFullFileName(EthernetHeaderFileName, buildContext, deviceId));
            }
        }

        /// <summary>
        /// 获取工程的通讯参数。
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ComPrm[] GetComPrms(BuildContext context)
        {
            // The project segment is built again on every call, and its References are cast to
            // ComAndPlcSeg<ComPrm> to get the communication parameters.
            return ((ComAndPlcSeg<ComPrm>)new ProjectSegmentBuilder().Build(context)).References.ToArray();
        }

        /// <summary>
        /// 生成Map文件
        /// </summary>
        /// <param name="settingDataList"></param>
        /// <param name="addrMapType"></param>
        /// <param name="buildContext"></param>
        /// <param name="deviceId"></param>
        private void ExportMapList(AddressMapSettingDataList settingDataList, AddrMapType addrMapType, BuildProjectController buildContext, Guid deviceId)
        {
            // Any exception in the loop, such as a value too large for Convert.ToUInt16 or
            // Convert.ToByte, or a RegId not found among the PLC's slave registers, is raised to
            // the caller without writing the map list. The header written before it stays.
            try
            {
                // Without a PLC id for the device the method returns before writing, and the
                // header already written is kept.
                var plcId = buildContext.Services.GetHmiProjectBuilder().GetPLCIdByDeviceId(deviceId);
                if (!plcId.HasValue)
                {
                    return;
                }

                MapList list = new MapList();
                list.Maps = new AddrMap.AddrMap[settingDataList.Count];
                int i = 0;
                foreach (var info in settingDataList)
                {
                    var addrMap = new AddrMap.AddrMap();
                    // Width is the setting's Length and Addr its MainAddress, both narrowed to
                    // ushort.
                    addrMap.Width = Convert.ToUInt16(info.Length);
                    addrMap.Addr = Convert.ToUInt16(info.MainAddress);
                    IRegisterInfo registerInfo = HmiServices.ProjectService.CurrentProject.Services.DeviceService
                        .GetSlaveRegInfosByDeviceId(plcId.Value)
                        .FirstOrDefault(p => p.Id == info.RegId);
                    // RegType and RegId describe the PLC's own slave register that the setting
                    // refers to through RegId.
                    addrMap.RegType = GetRegType(registerInfo);
                    addrMap.RegId = Convert.ToUInt16(registerInfo.RegisterId);
                    // Both byte orders and the read/write mode are stored as single bytes, so
                    // values above 255 throw.
                    addrMap.DataTypeW = Convert.ToByte(info.WordByteOrder);
                    addrMap.DataTypeDw = Convert.ToByte(info.DWordByteOrder);
                    addrMap.ReadWrite = Convert.ToByte(info.ReadWriteType);
                    // PlcReg is the HMI-side register that the mapped address resolves to. It is
                    // built the same way as the OPCUA entries.
                    addrMap.PlcReg = CreateRegister(buildContext, info.MapAddress);
                    list.Maps[i] = addrMap;
                    i++;
                }

                // Only the Serial and Ethernet types write a list. The Serial path is built from
                // SerialMapFileName and the Ethernet path from EthernetMapFileName.
                switch (addrMapType)
                {
                    case AddrMapType.Serial:
                        list.Write(BuildFullFileName(SerialMapFileName, buildContext, deviceId));
                        break;
                    case AddrMapType.Ethernet:
                        list.Write(BuildFullFileName(EthernetMapFileName, buildContext, deviceId));
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 根据寄存器的位宽和编址方式计算寄存器类型。
        /// </summary>
        /// <param name="register"></param>
        /// <returns></returns>
        private static byte GetRegType(IRegisterInfo register)
        {
            // The low bits hold the register width in bytes (Bit 0, Word 2, DWord 4). The high
            // bits hold one addressing-mode flag.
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
                    // An unknown width stops the export rather than writing an undefined register
                    // type.
                    throw new InvalidOperationException("未知的位宽：" + register.AddressWidth.ToString());
            }

            byte regType = Convert.ToByte(width);
            // Each mode sets a single bit above the width bits. For example, Word with Hexadecimal
            // gives 2 | 32 = 34, and DWord with Octal gives 4 | 16 = 20. Decimal leaves only the
            // width.
            switch (register.MainAddressingMode)
            {
                case AddressingModeType.Decimal:
                    regType |= 0;
                    break;
                case AddressingModeType.Octal:
                    regType |= 16;
                    break;
                case AddressingModeType.Hexadecimal:
                    regType |= 32;
                    break;
                case AddressingModeType.DecimalOctal:
                    regType |= 64;
                    break;
                case AddressingModeType.DecimalHexadecimal:
                    regType |= 128;
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode.ToString());
            }

            return regType;
        }

        /// <summary>
        /// 根据映射地址生成PLC寄存器。
        /// </summary>
        /// <param name="buildContext"></param>
        /// <param name="mapAddress"></param>
        /// <returns></returns>
        private static AddrMap.Reg CreateRegister(BuildProjectController buildContext, INewAddress mapAddress)
        {
            var services = buildContext.Services;
            bool isValid;
            // The mapping address is wrapped in a NewAddressContext with the project builder and
            // the address services. Its GetNewAddressInfo result is what BuildRegPrm needs.
            var addressContext = new NewAddressContext(
                mapAddress,
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetAddressService(),
                services.GetTagLibraryUpdater(),
                out isValid,
                false,
                null,
                null,
                false);

            RegPrm structs = RegisterAddressBuilder.BuildRegPrm(
                addressContext.GetNewAddressInfo(),
                services.GetHmiProjectBuilder(),
                services.GetDeviceTagService(),
                services.GetAddressLabelService(),
                services.GetAddressService(),
                services.GetTagLibraryUpdater(),
                addressContext.GetNewAddressInfo().IsFlagEnabled());

            // The RegPrm fields are copied one by one into the Reg stored in the map file,
            // matching the OPCUA copy field for field.
            return new AddrMap.Reg()
            {
                Flag = structs._flag,
                Flag2 = structs.Flag2,
                ServerId = structs._serverId,
                PortNo = structs._portNo,
                PLCNo = structs._plcNo,
                RegType = structs._regType,
                RegId = structs._regId,
                Width = structs._width,
                Addr = structs._addr,
                SubRegId = structs._subRegId,
                SubAddr = structs._subAddr
            };
        }

        /// <summary>
        /// 设备是否启用了地址表。
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="buildContext"></param>
        /// <param name="addrMapType"></param>
        /// <returns></returns>
        private bool IsAddrMapEnabled(Guid deviceId, BuildProjectController buildContext, AddrMapType addrMapType)
        {
            // This mirrors the rule Export uses to add missing files: the device must be listed,
            // and its PLC config, or the first config as a fallback, must have AddrMap equal to 1.
            var projectModel = buildContext.Services.GetHmiProjectBuilder().Model;
            if (addrMapType == AddrMapType.Ethernet)
            {
                var device = projectModel.ServiceInfo?.EthernetServiceInfos?.FirstOrDefault(p => p.DeviceId == deviceId);
                if (device == null)
                {
                    return false;
                }

                var config = PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(x => x.ID == device.PLCID)
                    ?? PLCConfigManager.EthernetSlavePLCConfigs.First();
                return config.AddrMap == 1;
            }
            else
            {
                // Any type other than Ethernet is checked against the used serial ports.
                var device = projectModel.LocalConnectionInfo?.UsedPorts?.FirstOrDefault(p => p.DeviceId == deviceId);
                if (device == null)
                {
                    return false;
                }

                var config = PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(x => x.ID == device.PLCID)
                    ?? PLCConfigManager.SerialSlavePLCConfigs.First();
                return config.AddrMap == 1;
            }
        }

        /// <summary>
        /// 获取工程目录下的完整路径。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetFullPath(string path)
        {
            // The relative path is combined with the current project's directory. For FileName
            // this gives the HMI\System\AddrMap folder of the project.
            return Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, path);
        }

        private void WriteBuffTextToFile(string saveFilePath, string date)
        {
            // FileMode.Create replaces any existing file, and the directory must already exist or
            // FileStream throws. Encoding.UTF8 writes a byte order mark, and WriteLine adds a
            // trailing newline after the text.
            using (FileStream fs = new FileStream(saveFilePath, FileMode.Create))
            using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
            {
                //开始写入
                sw.WriteLine(date);
            }
        }

        /// <summary>
        /// 检查地址表目录中的文件。
        /// </summary>
        /// <param name="ruleContext"></param>
        /// <param name="parentLocation"></param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // No check runs when the folder is absent. Otherwise every file in it, whatever its
            // name, is handed to the checker.
            string path = GetFullPath(AddrMapService.FileName);
            if (Directory.Exists(path))
            {
                AddrMapFileChecker addrMapFileChecker = new AddrMapFileChecker(Directory.GetFiles(path));
                addrMapFileChecker.Check(ruleContext, parentLocation);
            }
        }

        /// <summary>
        /// 地图文件名
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="context"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private string BuildFullFileName(string fileName, BuildProjectController context, Guid deviceId)
        {
            // The path is resolved from the build context's project directory and not from
            // HmiServices.
            var projectDirectory = PathResolver.Resolve((string)context.ProjectDirectory());
            // The device's port id fills the {0} placeholder. For example, port 2 with
            // SerialHeaderFileName gives Device\Service\Serial\drv2_map_head under the project
            // directory.
            ushort portId = context.Services.GetHmiProjectBuilder().GetPortId(deviceId);
            return Path.Combine((string)projectDirectory, string.Format(fileName, portId));
        }
    }
}
