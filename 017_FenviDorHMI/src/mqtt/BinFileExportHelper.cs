/*
 * Writes the binary export files for an MQTT monitor point list: a port index, the register
 * configuration, item data, an alarm record and a string-item id list. Order matters. ExportCon
 * must run first for the same model, because ExportItemsDat looks up each point's register string
 * in _regStrList by its index. ExportItemsDat also gathers the ids of string items into _ids,
 * which ExportItemsStr writes afterwards. Device, port and station details are resolved through
 * the current project's HMI info and services. Nothing in this class clears _ids, so a reused
 * instance keeps adding to it.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Mqtt.Bin;
using FenviDor.Hmi.Services;
using FenviDor.HMI.mqtt;
using FenviDor.Project;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenviDor.Hmi.Mqtt
{
    using DataType = FenviDor.Hmi.Models.Mqtt.DataType;

    public class BinFileExportHelper
    {
        /// <summary>
        /// 创建Port.Index文件
        /// </summary>
        public void ExportPortIndex(string fileName, MqttMonitorPointInfoList model, Guid deviceId)
        {
            PortIndex portIndex = new PortIndex();

            //获取所有PLC设备
            var hmiInfo = FsProjectService.CurrentProject.HMIInfo;
            //获取列表中使用的设备
            var addressList = model.Select(p => p.Address);
            //获取本地和Ethernet中使用的设备
            var ports = hmiInfo.LocalConnectionInfo.Ports.Where(p => p.IsUsed).ToList().Where(p => addressList.Any(t => GetDeviceId(t.Data) == p.DeviceId)).ToList();
            // An Ethernet PLC is included when one of the points uses it or when it is the target
            // deviceId, so the target is listed even with no matching points. The ports line above
            // keeps only used local ports that some point refers to.
            var plcs = hmiInfo.EthernetConnectionInfo.InternetPLCInfos.Where(p => addressList.Any(t => GetDeviceId(t.Data) == p.DeviceId) || p.DeviceId == deviceId).ToList();

            // The count covers both lists, and Convert.ToUInt16 throws OverflowException above
            // 65535.
            portIndex.DeviceNum = Convert.ToUInt16(ports.Count() + plcs.Count());
            //实际设备列表
            portIndex.DeviceInfos = new Bin.Device[portIndex.DeviceNum];
            // Local ports fill the first slots with device type 0 and their own PortID as the port
            // number.
            for (int i = 0; i < ports.Count(); i++)
            {
                var item = new Bin.Device();
                item.DeviceType = 0;
                item.PortNo = Convert.ToUInt16(ports[i].PortID);
                portIndex.DeviceInfos[i] = item;
            }

            // Ethernet PLCs follow the ports at index i + ports.Count with type 2 and consecutive
            // port numbers from 0x1000. For example, 2 ports and 3 PLCs put the PLCs at slots 2, 3
            // and 4 with ports 0x1000, 0x1001 and 0x1002.
            ushort port = 0x1000;
            for (int i = 0; i < plcs.Count; i++)
            {
                var item = new Bin.Device();
                item.DeviceType = 2;
                item.PortNo = Convert.ToUInt16(port);
                portIndex.DeviceInfos[i + ports.Count] = item;
                port++;
            }

            portIndex.Write(fileName);
        }

        /// <summary>
        /// 创建ItemReg.Con文件
        /// </summary>
        public List<string> ExportCon(string fileName, MqttMonitorPointInfoList model, Guid deviceId)
        {
            // The service writes the file and returns one register string per point in model
            // order. The list is kept in _regStrList for the item records written later.
            var addressList = model.Select(p => (INewAddress)p.Address).ToList();
            List<string> regStrList = HmiServices.ProjectService.CurrentProject.Services.MqttService.ExportCon(fileName, addressList, deviceId);
            _regStrList = regStrList;
            return regStrList;
        }

        /// <summary>
        /// Ids of string items written by ExportItemsDat, read by ExportItemsStr.
        /// </summary>
        private readonly List<uint> _ids = new List<uint>();
        /// <summary>
        /// Register strings from the last ExportCon call, indexed by point position.
        /// </summary>
        private List<string> _regStrList = new List<string>();

        public void ExportItemsDat(string fileName, MqttMonitorPointInfoList model)
        {
            //导出二进制时Id要添加偏移
            var dataList = model.Data;

            using (var writer = new BinaryWriter(new FileStream(fileName, FileMode.Create)))
            {
                // Ids start at 2147483648 (0x80000000) and rise by one per point, so id minus
                // 2147483648 gives the point index. For example, the third point gets 2147483650,
                // which is index 2.
                uint id = 2147483648;
                foreach (var data in dataList)
                {
                    if (data.DataType == DataType.String)
                    {
                        GetStringItem(writer, id, data);
                    }
                    else
                    {
                        GetNumericItem(writer, id, data);
                    }
                    id++;
                }

                // The file is padded to 1048576 bytes, treating each record as 512 bytes. For
                // example, 10 points add 1048576 - 5120 = 1043456 zero bytes.
                int temp = 512 * dataList.Count;
                writer.Write(new byte[1048576 - temp]);
            }
        }



        /// <summary>
        /// Writes one fixed alarm record for the given Ethernet device, then pads to the same
        /// 1048576-byte size that ExportItemsDat uses.
        /// </summary>
        public void ExportAlarmDat(string fileName, Guid deviceId)
        {
            using (var writer = new BinaryWriter(new FileStream(fileName, FileMode.Create)))
            {
                AlarmItem alarm = new AlarmItem();
                alarm.Id = 2147483648;
                alarm.ConnType = 2;
                // deviceId must name an Ethernet PLC of the project, because the result is used
                // below without a null check.
                var iLa = FsProjectService.CurrentProject.HMIInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(p =>
                                {
                                    return p.DeviceId == deviceId;
                                });
                alarm.ConnNo = Convert.ToUInt16(HmiServices.ProjectService.CurrentProject.Services.MqttService.GetPortId(iLa.DeviceId));
                alarm.StationNo = 1;
                alarm.DeviceId = Convert.ToUInt16(iLa.PLCID);
                alarm.EventFlag = 2;
                alarm.DeadZone = 0;
                alarm.DeadZoneDataType = 0;
                Reg reg = new Reg();
                reg.Flag = 6;
                reg.Flag2 = 0;
                reg.ServerId = 2;
                // This is the same 0x1000 port number that ExportPortIndex gives the first
                // Ethernet PLC.
                reg.PortNo = 0x1000;
                reg.PLCNo = 1;
                reg.RegType = 0x22;
                reg.RegId = 2;
                reg.Width = 1;
                reg.Addr = 0;
                reg.SubRegId = 0xffff;
                reg.SubAddr = 0xffff;
                alarm.Reg = reg;
                alarm.Num = 1;
                alarm.AlarmId = 0x0001000000000000;
                alarm.Write(writer);
                // One 512-byte record plus this padding totals 1048576 bytes.
                writer.Write(new byte[1048576 - 512]);
            }
        }

        private void GetStringItem(BinaryWriter writer, uint id, MqttMonitorPointData data)
        {
            // Only string items are recorded for the ItemStr file.
            _ids.Add(id);

            StringItem item = new StringItem();
            item.Id = id;
            var devType = GetDeviceType(data.Address);
            // Connection fields depend on the device type. Local devices use 0xff markers. COM
            // devices use the matching local port's PortID and PLCID with ConnType 0. Every other
            // type is treated as Ethernet with ConnType 2 and a port number taken from
            // MqttService.GetPortId.
            if (devType == FenviDor.Hmi.Device.Configuration.DeviceType.Local)
            {
                item.ConnType = 0xff;
                item.ConnNo = 0xff;
                item.StationNo = 0xff;
                item.DeviceId = 0;
            }
            else if (devType == FenviDor.Hmi.Device.Configuration.DeviceType.COM)
            {
                item.ConnType = 0;
                var port =
                    FsProjectService.CurrentProject.HMIInfo.LocalConnectionInfo.Ports.FirstOrDefault(p =>
                    {
                        return p.DeviceId == GetDeviceId(data.Address);
                    });
                item.ConnNo = Convert.ToUInt16(port.PortID);
                item.StationNo = GetStationNo(data.Address);
                item.DeviceId = Convert.ToUInt16(port.PLCID);
            }
            else
            {
                item.ConnType = 2;
                var plc =
                    FsProjectService.CurrentProject.HMIInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(p =>
                    {
                        return p.DeviceId == GetDeviceId(data.Address);
                    });
                item.ConnNo = Convert.ToUInt16(HmiServices.ProjectService.CurrentProject.Services.MqttService.GetPortId(plc.DeviceId));
                item.StationNo = GetStationNo(data.Address);
                item.DeviceId = Convert.ToUInt16(plc.PLCID);
            }
            item.EventFlag = 1;
            item.StringLength = Convert.ToUInt16(data.StringLength);

            // The id offset recovers the point index. This needs ExportCon to have run for the
            // same model, or the index falls outside the list, which starts empty.
            var regStr = _regStrList[Convert.ToInt32(id - 2147483648)];
            var Reg = StrToReg(regStr);

            item.Reg = Reg;
            item.Time = 0;

            item.Write(writer);
        }

        /// <summary>
        /// 值型
        /// </summary>
        private void GetNumericItem(BinaryWriter writer, uint id, MqttMonitorPointData data)
        {
            NumericItem item = new NumericItem();
            item.Id = id;
            var devType = GetDeviceType(data.Address);

            // Unlike string items, local numeric items write 0 rather than 0xff for ConnNo and
            // StationNo.
            if (devType == FenviDor.Hmi.Device.Configuration.DeviceType.Local)
            {
                item.ConnType = 0xff;
                item.ConnNo = 0;
                item.StationNo = 0;
                item.DeviceId = 0;
            }
            else if (devType == FenviDor.Hmi.Device.Configuration.DeviceType.COM)
            {
                item.ConnType = 0;
                var port =
                    FsProjectService.CurrentProject.HMIInfo.LocalConnectionInfo.Ports.FirstOrDefault(p =>
                    {
                        return p.DeviceId == GetDeviceId(data.Address);
                    });
                item.ConnNo = Convert.ToUInt16(port.PortID);
                item.StationNo = GetStationNo(data.Address);
                item.DeviceId = Convert.ToUInt16(port.PLCID);
            }
            else
            {
                item.ConnType = 2;
                var plc =
                    FsProjectService.CurrentProject.HMIInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(p =>
                    {
                        return p.DeviceId == GetDeviceId(data.Address);
                    });
                item.ConnNo = Convert.ToUInt16(HmiServices.ProjectService.CurrentProject.Services.MqttService.GetPortId(plc.DeviceId));
                item.StationNo = GetStationNo(data.Address);
                item.DeviceId = Convert.ToUInt16(plc.PLCID);
            }
            item.EventFlag = 1;
            item.DeadZone = 0;
            item.DeadZoneDataType = 0;

            // The lookup matches the one in GetStringItem and has the same need for a prior
            // ExportCon.
            var regStr = _regStrList[Convert.ToInt32(id - 2147483648)];
            var Reg = StrToReg(regStr);

            item.Reg = Reg;
            // The file's code of the data type (NumericItem.DataType): signed 1, 2, 4, 8 bytes 0 to 3, unsigned 5 to 8,
            // double 0xF, float 0x10; a type with no code there is written as the enum's value.
            switch (data.DataType)
            {
                case DataType.INT8: item.DataType = 0; break;
                case DataType.Int16: item.DataType = 1; break;
                case DataType.Int32: item.DataType = 2; break;
                case DataType.Int64: item.DataType = 3; break;
                case DataType.BYTE:
                case DataType.UINT8: item.DataType = 5; break;
                case DataType.UInt16: item.DataType = 6; break;
                case DataType.UInt32: item.DataType = 7; break;
                case DataType.UInt64: item.DataType = 8; break;
                case DataType.Double: item.DataType = 0xF; break;
                case DataType.Float: item.DataType = 0x10; break;
                default: item.DataType = Convert.ToByte(data.DataType); break;
            }
            item.CalcuType = 0;
            item.ParameterCount = 0;
            item.Write(writer);
        }

        /// <summary>
        /// 创建ItemStr.dat文件
        /// </summary>
        public void ExportItemsStr(string fileName)
        {
            // Nothing is written when no string items were exported.
            if (_ids.Count > 0)
            {
                ItemStr item = new ItemStr();
                item.Count = Convert.ToUInt32(_ids.Count);
                item.Ids = _ids.ToArray();
                item.Write(fileName);
            }
        }


        /// <summary>
        /// Parses eleven comma-separated numbers in a fixed field order. For example,
        /// "6,0,2,4096,1,34,2,1,0,65535,65535" gives Flag 6, PortNo 4096, RegType 34 and SubAddr
        /// 65535. Fewer fields throw IndexOutOfRangeException, and non-numeric or oversized values
        /// throw from Convert.
        /// </summary>
        private Reg StrToReg(string str)
        {
            Reg reg = new Reg();
            string[] strs = str.Split(',');
            reg.Flag = Convert.ToUInt32(strs[0]);
            reg.Flag2 = Convert.ToUInt16(strs[1]);
            reg.ServerId = Convert.ToUInt16(strs[2]);
            reg.PortNo = Convert.ToUInt16(strs[3]);
            reg.PLCNo = Convert.ToByte(strs[4]);
            reg.RegType = Convert.ToByte(strs[5]);
            reg.RegId = Convert.ToUInt16(strs[6]);
            reg.Width = Convert.ToUInt16(strs[7]);
            reg.Addr = Convert.ToUInt32(strs[8]);
            reg.SubRegId = Convert.ToUInt16(strs[9]);
            reg.SubAddr = Convert.ToUInt16(strs[10]);

            return reg;
        }

        public Hmi.Device.Configuration.DeviceType GetDeviceType(AddressData address)
        {
            // The device is looked up by the id that GetDeviceId resolves, and its type is read
            // without a null check.
            var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(GetDeviceId(address));
            return device.DeviceType;
        }

        /// <summary>
        /// For label addresses, the label's device is used only when the label id is set and
        /// exists. Otherwise the raw address's DeviceId is used. When neither applies, Guid.Empty
        /// is returned.
        /// </summary>
        public Guid GetDeviceId(AddressData address)
        {
            var services = HmiServices.ProjectService.CurrentProject.Services;
            Guid result = Guid.Empty;
            if (address.IsLabelAddress)
            {
                if (address.AddressLabelId != null)
                {
                    if (services.AddressLabelService.IsAddressLabelExsits(address.AddressLabelId.Value))
                    {
                        result = services.AddressLabelService.GetAddressLabelIdByLableId(address.AddressLabelId.Value).DeviceId;
                    }
                }
            }
            else if (address.Raw.DeviceId != null)
            {
                result = address.Raw.DeviceId.Value;
            }

            return result;
        }

        /// <summary>
        /// A label address takes the existing label's station number. In every other case,
        /// including a missing label, it falls back to Raw.StationNo.
        /// </summary>
        private ushort GetStationNo(AddressData address)
        {
            var services = HmiServices.ProjectService.CurrentProject.Services;
            if (address.IsLabelAddress)
            {
                if (address.AddressLabelId != null)
                {
                    if (services.AddressLabelService.IsAddressLabelExsits(address.AddressLabelId.Value))
                    {
                        return Convert.ToUInt16(services.AddressLabelService.GetAddressLabelIdByLableId(address.AddressLabelId.Value).StationNo);
                    }
                }
            }
            return Convert.ToUInt16(address.Raw.StationNo);
        }


    }
}
