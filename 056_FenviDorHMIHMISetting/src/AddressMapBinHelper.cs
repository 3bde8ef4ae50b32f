/*
 * Writes one device port's address map into two binary files under the project directory: a header
 * with counts, and a list with one record per mapping. Export asks the project's MQTT service to
 * turn every entry's MapAddress into a comma-separated register string and keeps those strings in
 * _regStrList. It then writes the header and the list, and the list reads the strings by position.
 * The folder and file name come from the AddrMapType and from the port id that the MQTT service
 * reports for the constructor's device id.
 */
namespace FenviDor.HMI.HMISetting {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ContinuousLinq;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Models.AddrMap;
    using FenviDor.Hmi.Mqtt;
    using FenviDor.Hmi.Services;
    using FenviDor.HMI.HMISetting.AddrMap;

    public class AddressMapBinHelper {
        public AddressMapBinHelper(AddrMapType type, Guid deviceId) {
            _type = type;
            _deviceId = deviceId;
        }

        public void Export(AddressMapSettingInfoList list) {
            // With no current project or no MQTT service, the method returns without writing any
            // file.
            var mqtt = HmiServices.ProjectService.CurrentProject?.Services?.MqttService;
            if (mqtt == null) {
                return;
            }

            // ExportMapList reads the string at the same index as each entry, so this result must
            // hold one string per entry, in list order.
            this._regStrList = mqtt.GetRegList(
                list.Select(p => p.MapAddress as INewAddress)
                    .ToList());
            this.ExportHeader(list);
            this.ExportMapList(list);
        }

        private void ExportHeader(AddressMapSettingInfoList list) {
            var mapHead = new MapHead();
            // PortAmout counts distinct devices other than the local one. Entries mapped to
            // devices A, A, B and the local device give 2, while MapPcs counts all 4.
            var mapList = list
                .Where(t => this.GetDeviceId(t.MapAddress) != t.MapAddress.DeviceService.GetLocalDeviceId())
                .Select(p => this.GetDeviceId(p.MapAddress))
                .Distinct();
            var count = mapList.Count();

            mapHead.PortAmout = Convert.ToUInt16(count);
            mapHead.MapPcs = Convert.ToUInt16(list.Count);
            switch (this._type) {
                case AddrMapType.Serial:
                    mapHead.Write(this.GetFileNameRelativeProject(SerialHeaderFileName));
                    break;
                case AddrMapType.Ethernet:
                    mapHead.Write(this.GetFileNameRelativeProject(EthernetHeaderFileName));
                    break;
            }
        }

        private void ExportMapList(AddressMapSettingInfoList list) {
            var mapList = new MapList();

            mapList.Maps = new AddrMap.AddrMap[list.Count];
            var index = 0;
            foreach (var it in list) {
                var reg = new AddrMap.AddrMap();
                // Convert throws OverflowException instead of truncating, so a value outside
                // 0–65535 (or 0–255 for the byte fields) stops the export after the header file
                // has already been written.
                reg.RegId = Convert.ToUInt16(it.RegId);
                reg.Width = Convert.ToUInt16(it.Length);
                reg.Addr = Convert.ToUInt16(it.MainAddress);
                reg.DataTypeW = Convert.ToByte(it.WordByteOrder);
                reg.DataTypeDw = Convert.ToByte(it.DWordByteOrder);
                reg.ReadWrite = Convert.ToByte(it.ReadWriteType);
                reg.PlcReg = this.StrToReg(this._regStrList[index]);

                mapList.Maps[index] = reg;
                index++;
            }
            switch (this._type) {
                case AddrMapType.Serial:
                    mapList.Write(this.GetFileNameRelativeProject(SerialMapFileName));
                    break;
                case AddrMapType.Ethernet:
                    mapList.Write(this.GetFileNameRelativeProject(EthernetMapFileName));
                    break;
            }
        }

        /// <summary>
        /// Label addresses resolve through the label service, and only while the label still
        /// exists. Raw addresses use their own DeviceId. Anything unresolved yields Guid.Empty,
        /// which the header then counts like any other id.
        /// </summary>
        private Guid GetDeviceId(NewAddressInfo address) {
            var service = HmiServices.ProjectService.CurrentProject.Services;
            var deviceId = Guid.Empty;
            if (address.IsLabelAddress) {
                if (address.AddressLabelId.HasValue) {
                    if (service.AddressLabelService.Labels.Contains(address.AddressLabelId.Value)) {
                        deviceId = service.AddressLabelService.GetAddressLabelIdByLableId(address.AddressLabelId.Value).DeviceId;
                    }
                }
            } else {
                if (address.Raw.DeviceId.HasValue) {
                    deviceId = address.Raw.DeviceId.Value;
                }
            }
            return deviceId;
        }

        private string GetFileNameRelativeProject(string relativeFileName) {
            var project = HmiServices.ProjectService.CurrentProject;
            // For port id 3 and SerialHeaderFileName, this gives the project directory combined
            // with Service/Serial/drv3_map_head.
            return System.IO.Path.Combine(project.ProjectInformation.ProjectDirectory,
                string.Format(relativeFileName,
                    project.Services.MqttService.GetPortId(this._deviceId)));
        }

        /// <summary>
        /// These are format templates; {0} is replaced with the port id.
        /// </summary>
        public static string SerialHeaderFileName = "Service/Serial/drv{0}_map_head";
        public static string EthernetHeaderFileName = "Service/Ethernet/drv{0}_map_head";

        public static string SerialMapFileName = "Service/Serial/drv{0}_map_list";
        public static string EthernetMapFileName = "Service/Ethernet/drv{0}_map_list";

        /// <summary>
        /// Expects at least 11 comma-separated decimal fields in a fixed order. Fewer fields throw
        /// IndexOutOfRangeException, non-numeric fields throw FormatException, and extra fields are
        /// ignored.
        /// </summary>
        private Reg StrToReg(string str) {
            var reg = new Reg();
            var arr = str.Split(',');
            reg.Flag = Convert.ToUInt32(arr[0]);
            reg.Flag2 = Convert.ToUInt16(arr[1]);
            reg.ServerId = Convert.ToUInt16(arr[2]);
            reg.PortNo = Convert.ToUInt16(arr[3]);
            reg.PLCNo = Convert.ToByte(arr[4]);
            reg.RegType = Convert.ToByte(arr[5]);
            reg.RegId = Convert.ToUInt16(arr[6]);
            reg.Width = Convert.ToUInt16(arr[7]);
            reg.Addr = Convert.ToUInt32(arr[8]);
            reg.SubRegId = Convert.ToUInt16(arr[9]);
            reg.SubAddr = Convert.ToUInt16(arr[10]);
            return reg;
        }


        private readonly AddrMapType _type;
        private readonly Guid _deviceId;
        /// <summary>
        /// Filled by Export and read only by ExportMapList.
        /// </summary>
        private List<string> _regStrList = new List<string>();
    }
}
