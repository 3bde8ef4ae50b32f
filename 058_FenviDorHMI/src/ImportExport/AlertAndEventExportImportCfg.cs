/*
 * Writes alert-and-event items to a file together with the current project's device list and a
 * check code, and reads such files back. Export turns each item into a DTO and gathers the device
 * infos, then sets ValidCode to the MD5 hex of the JSON of both lists. Import recomputes that code
 * and returns null when it differs, and sorts the loaded items into kept, failed and ignored. A
 * caller-supplied failed-address list filled during import is later turned into report lines by
 * GetImportReportMessage and GetFailedMessage. Handle merges the kept items into a target
 * collection, and both Import and Handle show a wait dialog and run inside
 * Transaction.SuppressRecording.
 */
using Reversible;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using Torvoto.Obdetor.Commons;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.HMIConfiguration;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.HMI.ImportExport
{
    public class AlertAndEventExportImportCfg
	{
		/// <summary>
		/// Each item writes itself into a fresh DTO through Save, so the DTO list keeps the input
		/// order, and that order feeds the check code.
		/// </summary>
		public void Export(string fileName, IList<AlertAndEventItem> list)
        {
			var formattedConfigModel = new AlertAndEventCfg
			{
                AlertAndEventItems = new List<AlertAndEventItemDto>()
			};			
			foreach (var addressItem in list)
			{
                var itemDto = new AlertAndEventItemDto();
                addressItem.Save(itemDto);
                formattedConfigModel.AlertAndEventItems.Add(itemDto);
			}						
			// Device infos come from the currently open project, so the file records which devices
			// existed when it was exported; Import later passes this list to the address
			// validator.
			formattedConfigModel.DeviceCoreInfos = new List<DeviceCoreInfoDto>();
			foreach (var deviceCore in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos())
			{
				var dto = new DeviceCoreInfoDto
				{
					Id = deviceCore.Id,
					Name = deviceCore.Name,
					DeviceId = deviceCore.DeviceId,
					DeviceType = deviceCore.DeviceType.ToDto()
				};
				formattedConfigModel.DeviceCoreInfos.Add(dto);
			}
			var info = ListToString(formattedConfigModel.AlertAndEventItems);
			var ids = ListToString(formattedConfigModel.DeviceCoreInfos);
			// Items text comes first and devices second; Import concatenates in the same order, so
			// swapping them here would make every exported file fail the check.
			formattedConfigModel.ValidCode = Md5Encrypt(info + ids);
            DataContractSerializerHelper.SaveDto(formattedConfigModel, fileName);
		}

        /// <summary>
        /// Returns null with isSuccess false when the check code differs or anything throws;
        /// otherwise it returns the kept items. failedList is handed to the validator, ignoreCount
        /// and failedCount count the other outcomes, and dtos receives the file's device list only
        /// on success.
        /// </summary>
        public List<AlertAndEventItem> Import(string fileName, out bool isSuccess, List<IAddress> failedList, out int ignoreCount, out int failedCount, ref IEnumerable<DeviceCoreInfoDto> dtos)
        {
            List<AlertAndEventItem> alertAndEventItems = new List<AlertAndEventItem>();
            ignoreCount = 0;
            failedCount = 0;
            isSuccess = true;
            int counterNum = 0;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ValidCfg}")))
            {                
                monitor.Progress = 0;
                try
                {
                    using (Transaction.SuppressRecording)
                    {
                        var cfg = DataContractSerializerHelper.LoadDto<AlertAndEventCfg>(fileName);
                        // Progress reaches 0.2 once loading is done, and the remaining 0.8 is
                        // spread evenly over the items.
                        monitor.Progress = 0.2;
                        // Recomputes the code from the deserialized lists exactly as Export built
                        // it, so a file whose lists were edited or cut short gives a different
                        // hash.
                        if (Md5Encrypt(ListToString(cfg.AlertAndEventItems) + ListToString(cfg.DeviceCoreInfos)) != cfg.ValidCode)
                        {
                            monitor.Progress = 1;
                            isSuccess = false;
                            return null;
                        }

                        foreach (var addressItemCfgModel in cfg.AlertAndEventItems)
                        {
                            var item = AlertAndEventItem.FetchAsChild(addressItemCfgModel);
                            // Three-way result: true keeps the item, false counts it as failed,
                            // and any other result counts it as ignored.
                            var isValid = AddressValidHepler.ValidAddress(item, cfg.DeviceCoreInfos, failedList);
                            if (isValid == true)
                            {
                                alertAndEventItems.Add(item);
                            }
                            else if (isValid == false)
                            {
                                failedCount++;
                            }
                            else
                            {
                                ignoreCount++;
                            }
                            counterNum++;
                            // The cast before dividing avoids integer division; for example, with
                            // 5 items, after the 2nd the progress is 0.2 + 0.4 × 0.8 = 0.52, and
                            // it reaches 1.0 after the last.
                            monitor.Progress = 0.2 + (((double) counterNum / cfg.AlertAndEventItems.Count) * 0.8);
                        }
                        dtos = cfg.DeviceCoreInfos;
                        return alertAndEventItems;
                    }
                }
                catch
                {
                    // Any exception during load, check or validation lands here, so the caller
                    // sees the same null result as for a bad check code; counts already
                    // incremented keep their values.
                    isSuccess = false;
                    return null;
                }
                
            }
        }

        /// <summary>
        /// 获取导入报告信息
        /// </summary>
        public IEnumerable<string> GetImportReportMessage( int count, int ignoreCount, int failedCount, List<IAddress> failedList, IEnumerable<DeviceCoreInfoDto> dtos)
        {
            var message = new List<string>();
            // The first line joins the ignored, succeeded and failed counts, each formatted into
            // its own resource text; count is the number of kept items supplied by the caller.
            var printStr = StringParser.Parse("${res:AddressLabel_Import_IgnoreCount}").FormatWith(ignoreCount) + StringParser.Parse("${res:AddressLabel_Import_SuccessItems}").FormatWith(count) + StringParser.Parse("${res:AddressLabel_Import_FailedItems}").FormatWith(failedCount);

            message.Add(printStr);
            message.AddRange(GetFailedMessage(failedList, dtos));
            // The ignore line is added even when it is empty, since GetIgnoreMessage returns an
            // empty string for a zero count.
            message.Add(GetIgnoreMessage(ignoreCount));
            return message;
        }

        public IEnumerable<string> GetFailedMessage(List<IAddress> failedList, IEnumerable<DeviceCoreInfoDto> dtos)
        {
            // Materializes dtos once so the lookup inside the loop does not re-enumerate a lazy
            // sequence for every address.
            var deviceInfos = dtos as DeviceCoreInfoDto[] ?? dtos.ToArray();
            var dic = new Dictionary<Guid, string>();
            foreach (var address in failedList)
            {
                if (!dic.ContainsKey(address.DeviceId))
                {
                    // A device id missing from the file's device list has no name to report and is
                    // skipped. Each device is reported only once, however many of its addresses failed.
                    var deviceInfo = deviceInfos.FirstOrDefault(t => t.Id == address.DeviceId);
                    if (deviceInfo == null) continue;
                    // Recipe devices get the recipe text; other device types an add-device line.
                    var failedInfo = deviceInfo.DeviceType.Equals(DeviceTypeDto.Recipe) ? 
                    StringParser.Parse("${res:AddressLabel_Import_RecipeDevice}") :
                    StringParser.Parse("${res:AddressLabel_Import_AddDevice}").FormatWith(AddressValidHepler.GetDeviceTypeNameByDeviceType(deviceInfo.DeviceType.FromDto()), deviceInfo.Name);
                    dic.Add(address.DeviceId, failedInfo);
                }
            }
            // Yields one message per distinct device id that was found in dtos.
            return dic.Values.ToList();
        }

        /// <summary>
        /// 获取忽略消息
        /// </summary>
        public string GetIgnoreMessage(int ignoreCount)
        {
            return ignoreCount > 0 ? StringParser.Parse("${res:AddressLabel_Import_RecipeDevice}") : string.Empty;
        }

        private static void ValidTextLib(AlertAndEventItem info)
        {
            var service = HmiServices.ProjectService.CurrentProject.Services.TextLibraryService;
            if (info.UsingType == TextUsingType.TextLib)
            {
                if (!service.IsItemExists(info.TextItemID))
                {
                    info.UsingType = TextUsingType.None;
                }
            }
        }

        private static void ValidMacro(AlertAndEventItem info)
        {
            var service = HmiServices.ProjectService.CurrentProject.Services.MacroService;
            if (info.BeforeAction.IsMacro)
            {
                if (!service.Exists(info.BeforeAction.MacroID))
                {
                    info.BeforeAction.IsMacro = false;
                }
            }
        }

        /// <summary>
        /// Items whose Id is not already in models get a new Guid and are appended, while items
        /// whose Id matches an existing model are dropped. cfgModels is cleared afterwards, so the
        /// caller's list is empty on return.
        /// </summary>
        public void Handle(IList<AlertAndEventItem> cfgModels, AlertAndEventItemCollection models)
        {
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportCfg}")))
            {
                using (Transaction.SuppressRecording)
                {
                    var counterNum = 0;
                    monitor.Progress = 0;
                    foreach (var cfgModel in cfgModels)
                    {
                        // This is a linear search for each item, so the merge grows with the
                        // product of the two list sizes.
                        if (models.FirstOrDefault(p => p.Id == cfgModel.Id) == null)
                        {
                            cfgModel.Id = Guid.NewGuid();                            
                            models.Add(cfgModel);
                        }
                        counterNum++;
                        // The double cast gives a fraction from 0 to 1; with an empty list the
                        // loop never runs and progress stays at 0.
                        monitor.Progress = (counterNum / (double)cfgModels.Count);
                    }
	                cfgModels.Clear();
                }
            }
        }

        #region 生成MD5加密
        /// <summary>
        /// Turns the 16-byte MD5 digest into 32 lowercase hex characters; "x2" pads each byte to
        /// two digits, so a byte of 10 becomes "0a".
        /// </summary>
        public string Md5Encrypt(string strText)
        {
            MD5CryptoServiceProvider m = new MD5CryptoServiceProvider();
            byte[] s = m.ComputeHash(Encoding.Default.GetBytes(strText));
            var dStr = new StringBuilder();
            foreach (var t in s)
            {
                dStr.Append(t.ToString("x2"));
            }
            return dStr.ToString();
        }
        #endregion


        /// <summary>
        /// 将一个链表序列化为字符串
        /// </summary>
        /// <typeparam name="TDto"></typeparam>
        /// <param name="list"></param>
        public string ListToString<TDto>(List<TDto> list)
        {
            // Serializes each element on its own with DataContractJsonSerializer and joins the
            // JSON texts with no separator, so an empty list gives an empty string.
            var sb = new StringBuilder();
            var ser = new DataContractJsonSerializer(typeof(TDto));
            foreach (var t in list)
            {
                using (var ms = new MemoryStream())
                {
                    ser.WriteObject(ms, t);
                    var datas = new byte[ms.Length];
                    ms.Position = 0;
                    // The stream is rewound and read whole into a buffer sized to its length
                    // before it is decoded as UTF-8.
                    ms.Read(datas, 0, (int) ms.Length);
                    sb.Append(Encoding.UTF8.GetString(datas));
                }
            }
            return sb.ToString();
        }              
    }
}
