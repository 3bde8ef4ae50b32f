using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// VariableTagLibraryInfo
    /// </summary>
    public class VariableTagLibraryInfo
    {
        /// <summary>
        /// 变量标签设备树结构
        /// </summary>
        public IEnumerable<IDevice> Devices => HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices;
    }
}
