/*
 * Checks the IoT variable bindings against the current project. It reads IoT variables grouped by
 * device id, and each device must exist in the device service. Each variable name must also exist
 * in that device's tag library. On the first failure, including any exception, it adds a single
 * "not found" error at parentLocation and stops.
 */
using FenviDor.DAL;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Models.IotPlatformLabel
{
    public class IotPlatformLabelChecker
    {
        // 设备service
        public static IDeviceService _deviceServiceObj;
        // 变量标签service
        public static IVariableTagLibraryService _variableTagLibraryServiceObj;

        public IotPlatformLabelChecker()
        {
        }

        /// <summary>
        /// Iot变量信息不为空的情况下
        /// 当不存在对应匹配设备或者该设备变量列表不存在对应变量的时候，
        /// 提示用户Iot功能变量不存在，请重新选取变量
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Returns a dictionary of variable lists keyed by device id; a null result means there
            // is nothing to check and no error is added.
            var iotVariableInfos = IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);
            if (iotVariableInfos != null)
            {
                // 设备service
                if (null == _deviceServiceObj)
                {
                    _deviceServiceObj = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                }
                // 变量标签service
                if (_variableTagLibraryServiceObj == null)
                {
                    _variableTagLibraryServiceObj = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;
                }
                foreach (Guid deviceId in iotVariableInfos.Keys)
                {
                    try
                    {
                        // 设备servicemodel
                        if (deviceId.IsEmpty() || !_deviceServiceObj.Devices.Contains(deviceId))
                        {
                            // Returning here means a call reports at most one error, and the
                            // remaining devices are not checked.
                            ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.IoT.Function.Check.NotFound}"), parentLocation);
                            return;
                        }
                        else
                        {
                            IDevice device = _deviceServiceObj.Devices.GetValue(deviceId);
                            if (device == null)
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.IoT.Function.Check.NotFound}"), parentLocation);
                                return;
                            }
                            else
                            {
                                List<VariableTagItemData> btnVar = iotVariableInfos[deviceId];
                                foreach (VariableTagItemData item in btnVar)
                                {
                                    // Each variable is looked up by name within the device it
                                    // belongs to.
                                    if (!_variableTagLibraryServiceObj.IsVariableTagNameExists(item.Name, device.Id))
                                    {
                                        ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.IoT.Function.Check.NotFound}"), parentLocation);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any exception during the lookup is reported as the same "not found"
                        // error.
                        ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.IoT.Function.Check.NotFound}"), parentLocation);
                        return;
                    }
                }
            }
        }
    }
}
