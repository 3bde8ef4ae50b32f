/*
 * Checks and rebinds the addresses used by an imported alert/event item against the devices of the
 * open project. ValidAddress gathers every address from the item's trigger conditions and actions,
 * then checks that each address's device name exists in the project. Any address that fails is
 * added to the caller's failedList and the result is false. If an address's exported device
 * matches a project recipe device, the result is null so the caller can ask for a device.
 * Otherwise each address is rebound to its matching project device and true is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Device;
using FenviDor.Hmi;
namespace FenviDor.HMI.ImportExport
{
    public class AddressValidHepler
    {
        public static bool? ValidAddress(AlertAndEventItem info, List<DeviceCoreInfoDto> exportedCoreInfos, List<IAddress> failedList)
        {
            ////1. get all addresses from current alert and event items
            IEnumerable<IWritableAddress> addresses = GetItemAddress(info);

            //2. get efficient addresses from current project to verify the address
            List<IDeviceCoreInfo> projectInfos = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList();

            // GetItemAddress returns a List, so the array cast yields null and each call builds a
            // new array over the same address objects; rebinding later still changes the item's
            // own addresses.
            if (HasInvalidAddress(addresses as IWritableAddress[] ?? addresses.ToArray(), projectInfos, exportedCoreInfos, failedList))
            {
                // 地址无法匹配不需要用户选择设备
                return false;
            }
            // Reached only when every device name matched; null is a third outcome, distinct from
            // failure, meaning device selection is needed.
            if (HasRecipeAddress(addresses as IWritableAddress[] ?? addresses.ToArray(), projectInfos, exportedCoreInfos)) 
                return null;

            // Rebinding runs only after both checks pass, so a failed or recipe import leaves the
            // addresses untouched.
            SetAddressDeviceValue(addresses as IWritableAddress[] ?? addresses.ToArray(),
                projectInfos as List<IDeviceCoreInfo> ?? projectInfos.ToList(), exportedCoreInfos as List<DeviceCoreInfoDto> ?? exportedCoreInfos.ToList());
            return true;
         
        }

        //获取地址列表
        public static IEnumerable<IWritableAddress> GetItemAddress(AlertAndEventItem info)
        {
            //1.获取某些置图形可见性的地址
            List<IWritableAddress> triggerConditionAddresses = new List<IWritableAddress>();
            // The explicit loop type casts each collection element, so an element of another type
            // throws InvalidCastException.
            foreach (GraphicsVisibilityConditionInfo conditionInfo in info.TriggerConditionCollection)
            {
                foreach (var address in new GraphicsConditionAddressProvider(conditionInfo).GetAddresses())
                {
                    triggerConditionAddresses.Add(address);
                    // A referenced address is appended right after the address that uses it, so it
                    // is validated and rebound too.
                    if (address.UseAddressReference) triggerConditionAddresses.Add((IWritableAddress)address.AddressReference);
                }
            }
            
            
            //2.获取各个动作地址
            List<IWritableAddress> actionAddress = new List<IWritableAddress>();
            
            // Missing actions are skipped; action addresses end up after trigger addresses, in
            // before, after, restore order.
            if (info.BeforeAction != null)
            {
                actionAddress.AddRange(new AlertAndEventActionAddressProvider(info.BeforeAction).GetAddresses());
            }

            if (info.AfterAction != null)
            {
                actionAddress.AddRange(new AlertAndEventActionAddressProvider(info.AfterAction).GetAddresses());
            }
            if (info.RestoreAction != null)
            {
                actionAddress.AddRange(new AlertAndEventActionAddressProvider(info.RestoreAction).GetAddresses());
            }

            foreach (var address in actionAddress)
            {
                triggerConditionAddresses.Add(address);
                if (address.UseAddressReference) triggerConditionAddresses.Add((IWritableAddress)address.AddressReference);
            }

            return triggerConditionAddresses;
        }

        //2.1判断地址是否可以在本地匹配
        public static bool HasInvalidAddress( IEnumerable<IWritableAddress> addresses, List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos, List<IAddress> failedList)
        {
            bool hasFailed = false;
            foreach (var address in addresses as IWritableAddress[] ?? addresses.ToArray())
            {
                AddressInfo ass = address as AddressInfo;

                //找不到相同的名称
                if (projectInfos.All(p => p.Name != ass.DeviceAndAbbreviation.Replace(":" + ass.Abbreviation, "")))
                {
                    // The loop does not stop at the first miss, so every unmatched address is
                    // appended to the caller's list, which is never cleared here.
                    failedList.Add(address);
                    hasFailed = true;
                }
            }

            return hasFailed;
        }

        //2.2判断是否有配方地址
        public static bool HasRecipeAddress(IEnumerable<IWritableAddress> addresses, List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos)
        {
            // 配方导入一般会导致地址错误，使用弹出设备选择窗口
            var coreInfoList = addresses.Select(address => GetCurrentCoreInfo(projectInfos, exportedCoreInfos, address));
            // Select is lazy, so device lookups stop at the first recipe device found; addresses
            // with no exported match give null and are filtered out.
            foreach (var coreInfo in coreInfoList.Where(c => c != null))
            {
                if (coreInfo?.DeviceType == DeviceType.Recipe)
                    return true;
            }

            return false;
        }
        
        private static void SetAddressDeviceValue(IEnumerable<IWritableAddress> addresses, List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos)
        {
            foreach (var address in addresses)
            {
                // Uses the same name derivation as HasInvalidAddress, which has already confirmed
                // a project device exists for each address.
                IDeviceCoreInfo currentCoreInfo = projectInfos.FirstOrDefault(p => p.Name == address.DeviceAndAbbreviation.Replace(":" + address.Abbreviation, ""));

                AddressInfo ass = address as AddressInfo;
                if (ass != null)
                {
                    ass.IsLabelAddress = false;
                    // The station number is read before DeviceId is assigned and written back
                    // afterward, so it keeps its value if changing the device alters it.
                    int stationNo = ass.StationNO;
                    ass.DeviceId = currentCoreInfo.Id;
                    ass.StationNO = stationNo;
                    // A fresh Id gives the imported address an identity of its own in the target
                    // project.
                    ass.Id = Guid.NewGuid();  
                }
            }          
        }

        private static IDeviceCoreInfo GetCurrentCoreInfo(List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos, IWritableAddress address)
        {
            // address.DeviceId still holds the id from the exporting project here, since this runs
            // before rebinding; an id absent from the export gives null.
            var lastCoreInfo = exportedCoreInfos.FirstOrDefault(t => t.Id == address.DeviceId);
            if (lastCoreInfo == null) return null;
            // 仅用于配方试等具有特征的设备信息（非COM等可能存在不同对名称的设备）
            // 1、首先匹配设备Id
            return projectInfos.Where(t => t.DeviceId == lastCoreInfo.DeviceId)
                // 2、其次尝试匹配设备类型
                .FirstOrDefault(t => t.DeviceType == lastCoreInfo.DeviceType.FromDto());
        }

		//返回设备类型
		public static string GetDeviceTypeNameByDeviceType(DeviceType deviceType)
        {
	        // Maps a device type to its localized display name via resource keys.
	        switch (deviceType)
	        {
					case Hmi.Device.Configuration.DeviceType.COM:
						return StringParser.Parse("${res:DeviceType_COM}");
					case Hmi.Device.Configuration.DeviceType.EthernetHMI:
						return StringParser.Parse("${res:DeviceType_EthernetHMI}");
					case Hmi.Device.Configuration.DeviceType.EthernetPLC:
						return StringParser.Parse("${res:DeviceType_EthernetPLC}");
					case Hmi.Device.Configuration.DeviceType.EthernetService:
						return StringParser.Parse("${res:DeviceType_EthernetService}");
					case Hmi.Device.Configuration.DeviceType.InternetPLC:
						return StringParser.Parse("${res:DeviceType_InternetPLC}");
					case Hmi.Device.Configuration.DeviceType.Recipe:
						return StringParser.Parse("${res:DeviceType_Recipe}");
					case Hmi.Device.Configuration.DeviceType.Local:
						return StringParser.Parse("${res:DeviceType_Local}");
					case Hmi.Device.Configuration.DeviceType.Printer:
						return StringParser.Parse("${res:DeviceType_Printer}");
					case Hmi.Device.Configuration.DeviceType.Keyboard:
						return StringParser.Parse("${res:DeviceType_Keyboard}");
	        }

	        // Any device type value not listed in the switch ends here with an exception instead
	        // of a default name.
	        throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType);
        }
        
    }
}
