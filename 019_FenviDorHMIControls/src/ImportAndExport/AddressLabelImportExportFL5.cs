using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using Caliburn.Micro;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    /// <summary>
    /// Imports the labels of a remote I/O module's address map (the FL5 settings file: a "map" of
    /// named Modbus blocks and the "rtu" serial settings) onto the selected device. One label a
    /// block: its type names the register ("4x", or "4x_bit" for a bit of it), its start address
    /// the main address, its offset the bit, its station id the station. A label with the name of
    /// one on the same device replaces it and keeps its id. The format is import only.
    /// </summary>
    public class AddressLabelImportExportFL5 : IAddressLibImportExport
    {
        private const string BitSuffix = "_bit";

        public void Export(IEnumerable<AddressLabelInfo> addressLabels)
        {
        }

        public IEnumerable<IAddressLabel> Import(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            var fileName = ImportNew(source, deviceId, IsMqttLabel);
            return string.IsNullOrEmpty(fileName) ? null : LoadFromData(fileName, source, IsMqttLabel, deviceId);
        }

        public string ImportNew(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            var dialog = FileDialogHelper.OpenFileDialog("*.json", "json files|*.json");
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
                return "";
            return dialog.FileName;
        }

        public IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            return Load(fileName, source, IsMqttLabel, deviceId)?.AddressLabels;
        }

        /// <summary>
        /// Asks for the file and returns its labels with the serial settings it carries; null on
        /// cancel, on a file that can't be read, or when no label was taken.
        /// </summary>
        public AddressLabelsWithRTUInfo ImportWithRTU(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null)
        {
            var fileName = ImportNew(source, deviceId);
            return string.IsNullOrEmpty(fileName) ? null : Load(fileName, source, false, deviceId);
        }

        private static AddressLabelsWithRTUInfo Load(string fileName, IEnumerable<AddressLabelInfo> source, bool isMqttLabel, Guid? deviceId)
        {
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null || deviceId == null || deviceId == Guid.Empty)
                return null;
            FL5AddressLabelSettingsInfoDto settings;
            try
            {
                using (var stream = File.OpenRead(fileName))
                    settings = (FL5AddressLabelSettingsInfoDto)new DataContractJsonSerializer(typeof(FL5AddressLabelSettingsInfoDto)).ReadObject(stream);
            }
            catch (Exception)
            {
                MessageService.ShowMessage("${res:FileFormatException_FL5AddressLabel}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }

            var deviceService = services.DeviceService;
            var plcId = deviceService.GetPLCIdByDeviceId(deviceId.Value)?.ToString() ?? "0";
            var deviceAlias = deviceService.GetDeviceAliasByDeviceId(deviceId.Value);
            var result = new List<IAddressLabel>(source);
            var failedList = new List<string>();
            var imported = 0;
            var maps = settings?.Map ?? new List<FL5AddressLabelMapInfoDto>();
            for (var i = 0; i < maps.Count; i++)
            {
                var map = maps[i];
                var type = map.Type ?? string.Empty;
                var isBit = type.EndsWith(BitSuffix, StringComparison.OrdinalIgnoreCase);
                var regName = isBit ? type.Substring(0, type.Length - BitSuffix.Length) : type;
                var label = AddressLabelModel.Load(new AddressLabelInfoDto());
                label.Id = Guid.NewGuid();
                label.Name = map.Name;
                label.IsMqttLabel = isMqttLabel;
                label.AddressInfo = AddressModel.Load(new AddressInfoDto());
                label.AddressInfo.IsLabelAddress = true;
                string error;
                if (string.IsNullOrWhiteSpace(map.Name) || label.AddressInfo.GetImportedAddressByFL5Fields(deviceService, isBit ? "Bit" : "Word", plcId, regName,
                        map.ModbusStartAddr, map.StationId.ToString(), deviceAlias, map.Offset, out error) == null)
                {
                    failedList.Add("${res:Export_DataFormatError}".Parse().FormatWith(i + 1));
                    continue;
                }
                var existing = result.FirstOrDefault(t => t.Name.Trim().Equals(label.Name.Trim()) && t.IsMqttLabel == isMqttLabel && t.Address?.DeviceId == label.AddressInfo.DeviceId);
                if (existing != null)
                {
                    label.Id = existing.Id;
                    result.Remove(existing);
                }
                result.Add(label);
                imported++;
            }

            var msg = ImportExportHelper.GetImportReportMessage(imported, 0, failedList).Distinct().ToList();
            IoC.Get<IWindowManager>().ShowDialog(new ImportExportMessageBoxViewModel(msg), settings: WindowManagerSettings.DefaultShowDialogSettings);
            return imported == 0 ? null : new AddressLabelsWithRTUInfo { AddressLabels = result, Rtu = settings?.Rtu };
        }
    }
}
