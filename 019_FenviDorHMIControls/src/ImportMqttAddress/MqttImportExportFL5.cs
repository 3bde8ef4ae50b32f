/*
 * Declares an import entry for MQTT monitor-point lists read from a file, plus a private helper
 * that yields an EnumAddressLableMsgBoxResult. LoadFromData copies the given source points into a
 * local list, reads the current project's services and returns null. The helper starts its out
 * list empty and returns whatever Result a new ImportExportMessageBoxViewModel holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI.Controls.ImportMqttAddress
{
    public class MqttImportExportFL5
    {
        #region Load from file
        /// <summary>
        /// 导入
        /// </summary>
        public IEnumerable<MqttAddressMonitorPointInfo> LoadFromData(string fileName, IEnumerable<MqttAddressMonitorPointInfo> source, bool IsMqttLabel = false,Guid? deviceId=null)
        {
            AddressLabelsWithRTUInfo result = new AddressLabelsWithRTUInfo();
            List<string> logError = new List<string>();
            List<MqttAddressMonitorPointInfo> sourceLists = new List<MqttAddressMonitorPointInfo>();
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            sourceLists.AddRange(source);
            return null;
        }




        /// <summary>
        /// 是否显示是否覆盖MessageBox
        /// </summary>
        private static EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(List<MqttAddressMonitorPointInfo> srcLabels,
            FL5AddressLabelSettingsInfoDto settings, out List<FL5AddressLabelMapInfoDto> resLabels)
        {
            // resLabels is assigned first because an out parameter must be set before the method
            // returns.
            resLabels = new List<FL5AddressLabelMapInfoDto>();
            var operate = new ImportExportMessageBoxViewModel(null,true);
            return operate.Result;
        }

        #endregion
    }
}
