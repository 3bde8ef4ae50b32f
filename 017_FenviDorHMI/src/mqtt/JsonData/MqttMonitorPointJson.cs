/*
 * Defines the Json.NET form of one MQTT monitor point with short keys, built from a
 * MqttMonitorPointData and the point's position in its list. The device is written as the PLC id
 * that the current project's device service gives for the point's device, found through the
 * point's address label when it has one.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Mqtt.JsonData
{
    /// <summary>
    /// 数据点JSON Mqtt配置
    /// </summary>
    public class MqttMonitorPointJson
    {
        /// <summary>
        /// PLC ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("did")]
        public int DeviceId { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dt")]
        public int DataType { get; set; }
        /// <summary>
        /// 小数位数
        /// <see cref="MqttMonitorPointData.DecimalBit"/> 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("frac")]
        public int Frac { get; set; }
        /// <summary>
        /// 分组，默认 default
        /// </summary>
        [Newtonsoft.Json.JsonProperty("gn")]
        public string Group { get; set; }

        /// <summary>
        /// 数据ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// 数据ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id64")]
        public long Id64 { get; set; }

        /// <summary>
        /// 数据点名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("n")]
        public string Name { get; set; }

        /// <summary>
        /// 读写类型
        /// <see cref="ReadAndWriteType"/> 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("p")]
        public int Rw { get; set; }

        /// <param name="data"></param>
        /// <param name="id">当前下标</param>
        public MqttMonitorPointJson(MqttMonitorPointData data, int id)
        {
            // When the project has no services the constructor stops here, leaving every property
            // at its default of 0 or null.
            var service=HmiServices.ProjectService.CurrentProject.Services;
            if(service==null)
                return;
            DeviceId = GetId(data.Address, service);
            DataType = (int) data.DataType;
            Frac = data.DecimalBit;
            // Every point is put in the group named default.
            Group = "default";
            Name = data.Name;
            Rw = (int) data.IsReadAndWrite;
            // Id is the index passed in, so points are numbered by their position, and Id64 is
            // left at 0.
            Id = id;
            Id64 = 0;
        }

        /// <summary>
        /// A label address uses the device of its label, but only while that label still exists.
        /// Otherwise the device on the raw address is used. A device without a PLC id maps to 0.
        /// </summary>
        private int GetId(FenviDor.Hmi.Models.Address.AddressData address,FsServiceContainer service)
        {
            Guid deviceId;
            if (address.IsLabelAddress &&
                service.AddressLabelService.IsAddressLabelExsits((Guid)address.AddressLabelId))
            {
                deviceId = service.AddressLabelService.GetAddressLabelIdByLableId((Guid)address.AddressLabelId)
                    .DeviceId;
            }
            else
            {
                deviceId = (Guid)address.Raw.DeviceId;
            }
            return service.DeviceService.GetPLCIdByDeviceId(deviceId) ?? 0;
        }
    }
}
