/*
 * Holds alert and event items together with device core entries for import and export, and moves
 * them to and from a file through DTOs and DataContractSerializerHelper. The file-path constructor
 * loads the DTO and converts it, while Save builds a fresh DTO through SaveTo.
 */
using System.Collections.Generic;
namespace FenviDor.HMI
{
    using NPOI.SS.UserModel;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Models.HMI;
    using FenviDor.Utility;

    /// <summary>
    /// 变量报警信息导入导出类
    /// </summary>
    public class ExportAlertAndEventInfo
    {
        public List<ExportAlertAndEventItemInfo> AlertAndEventItems { get; set; }

        public List<DeviceCoreInfo> DeviceCoreInfos { get; set; }

        /// <summary>
        /// 实列化对象
        /// </summary>
        public ExportAlertAndEventInfo()
        {
            // Both lists start empty, so callers can add items without null checks.
            this.AlertAndEventItems = new List<ExportAlertAndEventItemInfo>();
            this.DeviceCoreInfos = new List<DeviceCoreInfo>();
        }

        /// <summary>
        /// 将Dto对象转换为实体对象
        /// </summary>
        public ExportAlertAndEventInfo(string filePath)
        {
            this.AlertAndEventItems = new List<ExportAlertAndEventItemInfo>();
            this.DeviceCoreInfos = new List<DeviceCoreInfo>();
            // The DTO's two lists are iterated without null checks, so the file must contain both
            // lists, even if they are empty.
            ExportAlertAndEventDto exportAlertAndEventDto = DataContractSerializerHelper.LoadDto<ExportAlertAndEventDto>(filePath);
            foreach (var exportAlertItemDto in exportAlertAndEventDto.AlertAndEventItems)
            {
                this.AlertAndEventItems.Add(new ExportAlertAndEventItemInfo(exportAlertItemDto));
            }

            foreach (var deviceCoreInfoDto in exportAlertAndEventDto.DeviceCoreInfos)
            {
                // Each device entry is rebuilt field by field, with the device type converted from
                // its DTO form; SaveTo uses ToDto for the reverse step.
                this.DeviceCoreInfos.Add(new DeviceCoreInfo(deviceCoreInfoDto.Id, deviceCoreInfoDto.Name, deviceCoreInfoDto.DeviceId, deviceCoreInfoDto.DeviceType.FromDto()));
            }
        }

        public void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(this.SaveTo(), fileName);
        }

        /// <summary>
        /// 将实体对象转换为Dto对象
        /// </summary>
        private ExportAlertAndEventDto SaveTo()
        {
            var exportAlertAndEventDto = new ExportAlertAndEventDto();
            // A null list is skipped. Otherwise the DTO list is created if the DTO constructor
            // left it null, and each item is then converted and added.
            if (this.AlertAndEventItems != null)
            {
                if (exportAlertAndEventDto.AlertAndEventItems == null)
                {
                    exportAlertAndEventDto.AlertAndEventItems = new List<ExportAlertAndEventItemDto>();
                }

                foreach (var exportAlertItemInfo in this.AlertAndEventItems)
                {
                    exportAlertAndEventDto.AlertAndEventItems.Add(exportAlertItemInfo.SaveTo());
                }
            }

            if (this.DeviceCoreInfos != null)
            {
                if (exportAlertAndEventDto.DeviceCoreInfos == null)
                {
                    exportAlertAndEventDto.DeviceCoreInfos = new List<DeviceCoreInfoDto>();
                }

                foreach (var deviceCoreInfo in this.DeviceCoreInfos)
                {
                    exportAlertAndEventDto.DeviceCoreInfos.Add(new DeviceCoreInfoDto() { Id = deviceCoreInfo.Id, Name = deviceCoreInfo.Name, DeviceId = deviceCoreInfo.DeviceId, DeviceType = deviceCoreInfo.DeviceType.ToDto() });
                }
            }

            return exportAlertAndEventDto;
        }
    }
}
