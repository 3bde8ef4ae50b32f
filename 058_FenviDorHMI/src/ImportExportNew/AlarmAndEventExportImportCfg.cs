/*
 * Exports alarm-and-event items to a cfg file and imports them back. Export validates the items
 * and picks a path through AlarmAndEventExportHelper, turns each item into a DTO, adds every
 * device of the current project, and serializes the result with DataContractSerializerHelper.
 * ImportCfg calls Import, which loads the file and sorts each item by address validation into
 * accepted, failed or ignored. On success, ImportCfg builds the report and passes the accepted
 * items to Handle, which gives them new ids and serial numbers after the current maximum and saves
 * them. It then shows the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.DBModel;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.HMI.ImportExport;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Controls;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using Microsoft.Win32;
using Caliburn.Micro;
using Torvoto;

namespace FenviDor.HMI.ImportExportNew
{
    public class AlarmAndEventExportImportCfg
    {
        /// <summary>
        /// Created with FileType.Cfg, so its save dialog offers .cfg files.
        /// </summary>
        private readonly AlarmAndEventExportHelper _exportHelper;

        public AlarmAndEventExportImportCfg()
        {
            _exportHelper = new AlarmAndEventExportHelper(FileType.Cfg);
        }
        public void Export(IList<AlertAndEventItem>  items)
        {
            if(items == null)
                items = new List<AlertAndEventItem>();

            // ValidExport can remove recipe-device items from items, so the loop below and the
            // success count see only the items that remain.
            if (!_exportHelper.ValidExport(items, out var fileName, out var ignoreCount))
                return;

            var cfgModel = new AlarmAndEventCfg()
            {
                AlertAndEventItems = new List<AlertAndEventItemDto>()
            };

            foreach (var item in items)
            {
                var dto = new AlertAndEventItemDto();
                item.Save(dto);
                cfgModel.AlertAndEventItems.Add(dto);
            }

            // Every device core info of the current project is written; Import later passes this
            // list to address validation and to the failure report.
            cfgModel.DeviceCoreInfos = new List<DeviceCoreInfoDto>();
            foreach (var deviceCoreInfo in HmiServices.ProjectService.CurrentProject.Services.DeviceService
                .GetDeviceCoreInfos())
            {
                var deviceCoreInfoDto = new DeviceCoreInfoDto()
                {
                    Id = deviceCoreInfo.Id,
                    Name = deviceCoreInfo.Name,
                    DeviceId = deviceCoreInfo.DeviceId,
                    DeviceType = deviceCoreInfo.DeviceType.ToDto()
                };
                cfgModel.DeviceCoreInfos.Add(deviceCoreInfoDto);
            }



            try
            {
                // A serialization failure shows the cfg error message and skips the success
                // message.
                DataContractSerializerHelper.SaveDto(cfgModel, fileName);
            }
            catch (Exception)
            {
                _exportHelper.ShowErrorMessage(
                    "${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}".Parse());
                return;
            }
            // The success text is formatted with the number of items written and the number
            // dropped for recipe devices.
            _exportHelper.ShowErrorMessage(string.Format("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}".Parse(),items.Count, ignoreCount).Parse());
            

        }

        public void ImportCfg(string fileName)
        {
            List<IAddress> failedList = new List<IAddress>();
            IEnumerable<DeviceCoreInfoDto> dtos = null;
            // failedList is filled by address validation during Import; dtos stays null unless
            // Import succeeds.
            var result = Import(fileName, out var success, failedList, out var ignoreCount, out var failedCount, ref dtos);
            if (success)
            {
                // The report is built from the counts before Handle runs; Handle changes only ids
                // and serial numbers, not the number of items.
                var mes = GetImportReportMessage(result.Count, ignoreCount, failedCount, failedList, dtos).ToList();
                Handle(result);
                var win=  IoC.Get<IWindowManager>();
                var view = new ImportExportMessageBoxViewModel(mes);

                win.ShowDialog(view, null, WindowManagerSettings.DefaultShowDialogSettings);
            }
            else
            {
                _exportHelper.ShowErrorMessage("${res:FenviDor.HMIConfiguration.AlertAndEvent_CfglError}".Parse());
            }
        }

        /// <summary>
        /// Returns the items whose validation came back true, or null with isSuccess false when
        /// loading or validation throws. ValidAddress gives a three-way result: true accepts the
        /// item, false counts it as failed, and anything else counts it as ignored.
        /// </summary>
        public List<AlertAndEventItem> Import(string fileName, out bool isSuccess, List<IAddress> failedList,
            out int ignoreCount, out int failedCount, ref IEnumerable<DeviceCoreInfoDto> dtos)
        {
            var alarmAndEvents = new List<AlertAndEventItem>();
            ignoreCount = 0;
            failedCount = 0;
            isSuccess = true;
            var hasBeenImported = 0;

            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog("${res:FenviDor.HMIConfiguration.AlertAndEvent_ValidCfg}".Parse()) )
            {
                monitor.Progress = hasBeenImported;
                try
                {
                    using (Reversible.Transaction.SuppressRecording)
                    {
                        var model = DataContractSerializerHelper.LoadDto<AlarmAndEventCfg>(fileName);
                        monitor.Progress = 0;
                        foreach (var dto in model.AlertAndEventItems)
                        {
                            var item = AlertAndEventItem.FetchAsChild(dto);
                            var validResult = AddressValidHepler.ValidAddress(item, model.DeviceCoreInfos, failedList);
                            if (validResult == true)
                                alarmAndEvents.Add(item);
                            else if (validResult == false )
                                failedCount++;
                            else 
                                ignoreCount++;
                            hasBeenImported++;
                            // Progress is the share of items processed; for example, 3 of 12 items
                            // gives 0.25.
                            monitor.Progress = (double) hasBeenImported / model.AlertAndEventItems.Count;
                        }
                        dtos = model.DeviceCoreInfos;
                        return alarmAndEvents;
                    }
                }
                catch (Exception)
                {
                    // Any exception from loading or validation ends the import with no items, and
                    // items accepted so far are discarded.
                    isSuccess = false;
                    return null;
                }

            
            }

            
        }

        /// <summary>
        /// The first line joins the ignored, successful and failed counts. Then comes one line per
        /// failing device, then the recipe note, which is an empty string when nothing was ignored.
        /// </summary>
        public IEnumerable<string> GetImportReportMessage(int count, int ignoreCount, int failedCount,
            List<IAddress> failedList, IEnumerable<DeviceCoreInfoDto> dtos)
        {
            var mes = new List<string>();
            var headMes = "${res:AddressLabel_Import_IgnoreCount}".Parse().FormatWith(ignoreCount) +
                          "${res:AddressLabel_Import_SuccessItems}".Parse().FormatWith(count) +
                          "${res:AddressLabel_Import_FailedItems}".Parse().FormatWith(failedCount);
            mes.Add(headMes);
            mes.AddRange(GetFailedMessage(failedList, dtos));
            mes.Add(GetIgnoreMessage(ignoreCount));

            return mes;
        }

        public IEnumerable<string> GetFailedMessage(List<IAddress> failedList, IEnumerable<DeviceCoreInfoDto> dtos)
        {
        
            var dtoArray = dtos as DeviceCoreInfoDto[] ?? dtos.ToArray();
            // Keyed by device id, so several failed addresses on one device produce a single
            // message.
            var diction = new Dictionary<Guid, string>();
            foreach (var address in failedList)
            {
                if (!diction.ContainsKey(address.DeviceId))
                {
                    // A failed address naming a device missing from the file's device list has
                    // no device to report and is skipped.
                    var dto = dtoArray.FirstOrDefault(t => t.Id == address.DeviceId);
                    if (dto == null) continue;
                    // A recipe device gets the recipe note; any other device gets the add-device
                    // message filled with its type name and its name.
                    var failedReason = dto.DeviceType == DeviceTypeDto.Recipe
                        ? "${res:AddressLabel_Import_RecipeDevice}".Parse()
                        : "${res:AddressLabel_Import_AddDevice}".Parse()
                            .FormatWith(AddressValidHepler
                                .GetDeviceTypeNameByDeviceType(dto.DeviceType.FromDto()),dto.Name);
                    diction.Add(address.DeviceId, failedReason);
                }
            }
            return diction.Values.ToList();

        }

        public string GetIgnoreMessage(int ignoreCount)
        {
            if (ignoreCount > 0)
                return "${res:AddressLabel_Import_RecipeDevice}".Parse();
            return string.Empty;
           
        }

        


        /// <summary>
        /// Gives every imported item a new Guid and a serial number that continues after the
        /// largest stored one, then saves them all in one call.
        /// </summary>
        public void Handle(List<AlertAndEventItem> cfgModels)
        {
            using (var monitor =
                AsynchronousWaitDialog.ShowWaitDialog("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportCfg}".Parse()))
            using (Reversible.Transaction.SuppressRecording)
            {
                // Progress is set to NaN rather than to a fraction, because no per-item progress
                // is reported here.
                monitor.Progress = double.NaN;

                // 获取最大SN并+1
                var maxSn = AlarmAndEventDetailInfoBLL.GetMaxSN() + 1;
                foreach (var item in cfgModels)
                {
                    item.Id = Guid.NewGuid();
                    item.SN = maxSn++;
                }

                AlarmAndEventUIItemHelper.SaveAllAlarmAndEventItems(cfgModels);
            }
        }
    }
}
