/*
 * Holds a set of MQTT address monitor points and selected devices, and writes them to a file
 * through a Dto. SaveToFile calls Save. Save builds a fresh MqttAddressInfoLableInfoDto in SaveTo
 * and passes it, with the file name, to DataContractSerializerHelper.SaveDto. The constructor
 * starts both lists empty, so a new instance saves a Dto whose two lists exist but hold nothing.
 */
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Utility;
using System.Collections.Generic;

namespace FenviDor.HMI.Controls.ImportMqttAddress
{
    /// <summary>
    /// MQTT地址标签信息
    /// </summary>
    [System.Serializable]
    public class MqttAddressInfoLableInfo
    {
        /// <summary>
        /// 数量标签
        /// </summary>
        public List<MqttAddressMonitorPointInfoModel> AddressLabels { get; set; }

        /// <summary>
        /// 选中设备信息
        /// </summary>
        public List<DeviceCoreInfo> DeviceCoreInfos { get; set; }

        public MqttAddressInfoLableInfo()
        {
            AddressLabels = new List<MqttAddressMonitorPointInfoModel>();
            DeviceCoreInfos = new List<DeviceCoreInfo>();
        }

        /// <summary>
        /// 写入含有其它内容的Dto对象
        /// </summary>
        /// <returns></returns>
        private MqttAddressInfoLableInfoDto SaveTo()
        {
            var result = new MqttAddressInfoLableInfoDto();
            // Because the setters are public, either list can be null. A null list is skipped, and
            // the Dto's list stays as the Dto constructor left it.
            if (AddressLabels != null)
            {
                if (result.AddressLabels == null)
                {
                    result.AddressLabels = new List<FenviDor.Hmi.MqttAddressMonitorPointInfoDto>();
                }

                foreach (var item in AddressLabels)
                {
                    // Each label goes through SetMqttAddressMonitorPointInfoModel on a new model,
                    // and the value it returns is what is added to the Dto list.
                    result.AddressLabels.Add(new MqttAddressMonitorPointInfoModel().SetMqttAddressMonitorPointInfoModel(item));
                }
            }
            if (DeviceCoreInfos != null)
            {
                if (result.DeviceCoreInfos == null)
                {
                    result.DeviceCoreInfos = new List<DeviceCoreInfoDto>();
                }

                foreach (var item in DeviceCoreInfos)
                {
                    // Only Id, Name, DeviceId and DeviceType are copied. The device type is
                    // converted with DeviceTypeExtension.ToDto.
                    result.DeviceCoreInfos.Add(new DeviceCoreInfoDto()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        DeviceId = item.DeviceId,
                        DeviceType = DeviceTypeExtension.ToDto(item.DeviceType),
                    });
                }
            }

            return result;

        }

        public void SaveToFile(string fileName)
        {
            Save(fileName);
        }

        /// <summary>
        /// 将当前对象写入文件
        /// </summary>
        /// <param name="fileName"></param>
        protected void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto<MqttAddressInfoLableInfoDto>(SaveTo(), fileName);
        }

    }
}
