/*
 * Exposes the current project's tag devices as the library's device list, read fresh on every
 * access.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary> 
    /// 结构化变量库信息
    /// </summary> 
    public class DeviceStructTagLibraryInfo
    {
        #region  设备集合
        /// <summary>
        /// 设备集合
        /// </summary>
        public IEnumerable<IDevice> Devices
        {
            get { return HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices; }
        }
        #endregion
    }
}
