/*
 * Answers variable tag questions for the HMI project: it opens the library manager dialog, decides
 * whether a port belongs to a variable tag device, and looks up tags, their data types, address
 * widths and array indexes by name. Tag lookups go through GetVariableTagByName, which picks
 * VariableTagManagerV2 or VariableTagManager per device. The set of variable tag devices is read
 * from a config file located relative to the application's base directory and held in a static
 * field shared by all instances.
 */
namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Caliburn.Micro;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Project;
    using FenviDor.Project;
    using FenviDor.Services.Fs;
    using FenviDor.View;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Services;
    /// <summary>
    /// 结构体变量标签库的服务
    /// </summary>
    public class VariableTagLibraryService : IVariableTagLibraryService, IReadonlyVariableTagService
    {
        #region static methods and fields

        /// <summary>
        /// 大小资源
        /// </summary>
        public const string SizeResource = "StructTagLibrary";

        /// <summary>
        /// 结构体变量标签的配置文件
        /// </summary>
        private static readonly string VariableTagDeviceCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\StructTagDevices.cfg");

        /// <summary>
        /// 指定变量标签的类型
        /// </summary>
        private static IEnumerable<XElement> structDevices;

        #endregion

        #region IVariableTagLibraryService members

        /// <summary>
        /// 打开变量标签管理界面
        /// </summary>
        /// <returns>是否打开成功</returns>
        public bool? OpenVariableTagLibManager()
        {
            try
            {
                IHmiProject project = HmiServices.ProjectService.CurrentProject;
                if (project == null)
                {
                    // No open project yields null, which callers can tell apart from false.
                    return null;
                }

                var windowManager = IoC.Get<IWindowManager>();
                var contentVm = new VariableTagLibViewModel(project, false);
                // The dialog result is returned as is; any exception thrown while opening it is
                // turned into false.
                return windowManager.ShowDialog(contentVm, null, ViewSettingsProvider.GetWindowSettings(SizeResource));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 是否变量标签的设备
        /// </summary>
        /// <param name="port">端口</param>
        /// <returns>结果</returns>
        public bool IsVariableTagDevice(int port)
        {
            // When there is no current project, or it does not support variable tags, the answer
            // is false without reading the config file.
            if (FsProjectService.CurrentProject?.HMIInfo.HMIConfig.IsSupportVariableTag ?? false)
            {
                if (structDevices != null)
                {
                    // Each TagDevice element's Id attribute is parsed as an integer and compared
                    // with port.
                    return structDevices.Any(t => int.Parse(t.Attribute("Id").Value) == port);
                }

                // The file is read only on the first call that gets this far, and the result stays
                // in the static field for later calls. If the file has no TagDevices element, the
                // field stays null and the file is read again on the next call.
                XElement xe = XElement.Load(VariableTagDeviceCfg);
                structDevices = this.GetPredefinedDevices(xe);

                if (structDevices == null)
                {
                    return false;
                }

                return structDevices.Any(t => int.Parse(t.Attribute("Id").Value) == port);
            }

            return false;
        }

        /// <summary>
        /// 获取预定义的设备
        /// </summary>
        /// <param name="element">元素</param>
        /// <returns>预定义的设备</returns>
        private IEnumerable<XElement> GetPredefinedDevices(XElement element)
        {
            var devices = element.Element("TagDevices");
            // Returns null when the root has no TagDevices child; otherwise it returns a lazy
            // sequence over its TagDevice children, which is evaluated again on each Any call.
            return devices?.Elements("TagDevice");
        }

        /// <summary>
        /// 判断标签名称是否存在
        /// </summary>
        /// <param name="tagName">变量标签名称</param>
        /// <param name="deviceId">设备号</param>
        /// <returns>结果</returns>
        public bool IsVariableTagNameExists(string tagName, Guid deviceId)
        {
            return this.GetVariableTagByName(tagName, deviceId) != null;
        }

        /// <summary>
        /// 获取地址类型根据变量标签名称
        /// </summary>
        /// <param name="tagName">标签名称</param>
        /// <param name="deviceId">设备号</param>
        /// <returns>地址类型</returns>
        public AddressWidthType GetAddressTypeByTagName(string tagName, Guid deviceId)
        {
            string dataMemberType = this.GetTagDataTypeByTagName(tagName, deviceId);

            var plcId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);

            // plcId.Value throws if no PLC id is found, and First throws if no register of that
            // PLC has a Name equal to the tag's data type.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(plcId.Value).First(t => t.Name == dataMemberType).AddressWidth;
        }

        /// <summary>
        /// 获取变量标签的数据类型根据变量标签名称
        /// </summary>
        /// <param name="tagName">变量标签名称</param>
        /// <param name="deviceId">设备号</param>
        /// <returns>数据类型</returns>
        public string GetTagDataTypeByTagName(string tagName, Guid deviceId)
        {
            // Null when no tag with that name exists for the device.
            return this.GetVariableTagByName(tagName, deviceId)?.DataType;
        }

        /// <summary>
        /// 通过名称获取变量标签
        /// </summary>
        /// <param name="tagName">标签名称</param>
        /// <param name="deviceId">设备号</param>
        /// <returns>变量标签</returns>
        public VariableTagItemData GetVariableTagByName(string tagName, Guid deviceId)
        {
            // The device decides which manager answers: devices on the new driver use
            // VariableTagManagerV2, and all others use VariableTagManager.
            if (!VariableTagManagerV2.Instance.IsNewVariableTagDriver(deviceId))
            {
                return VariableTagManager.Instance.GetVariableTagDataByTagName(deviceId, tagName);
            }

            return VariableTagManagerV2.Instance.GetVariableTagDataByTagName(deviceId, tagName);
        }

        /// <summary>
        /// 检查变量标签是否存在数组下标时,当前数组下标是否有效
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <param name="tagName">变量标签名称</param>
        /// <param name="indexPosition">数组下标</param>
        /// <returns>是否有效</returns>
        public bool IsIndexPositionValidForVariableTag(Guid? deviceId, string tagName, int indexPosition)
        {
            try
            {
                // A null device id or an empty tag name skips every check and returns true.
                if (deviceId != null && !string.IsNullOrEmpty(tagName))
                {
                    bool supportMultiArray;
                    // The setting must parse as true; a missing or unparsable value falls through
                    // to the dot-and-bracket check below. With the setting on, an index is valid
                    // when the selected manager returns a non-empty pattern for it.
                    if (bool.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out supportMultiArray) && supportMultiArray)
                    {
                        return !string.IsNullOrEmpty(VariableTagManagerV2.Instance.IsNewVariableTagDriver(deviceId.Value) ? VariableTagManagerV2.Instance.GetTagPattern(deviceId.Value, tagName, indexPosition, null) : VariableTagManager.Instance.GetTagPattern(deviceId.Value, tagName, indexPosition, null));
                    }

                    // An index of zero or less, or a tag name that does not resolve, skips this
                    // block and returns true below.
                    if (indexPosition > 0 && this.GetVariableTagByName(tagName, (Guid)deviceId) != null)
                    {
                        bool isNextValid = false;
                        var tagParts = tagName.Split('.');
                        // If the name has no more parts than indexPosition, the result stays
                        // false.
                        if (tagParts.Length > indexPosition)
                        {
                            // indexPosition counts parts back from the end of the dotted name. For
                            // "A[1].B.C" with indexPosition 2, the parts are A[1], B and C, so
                            // arrayIndexPosition is 3 - 2 - 1 = 0, and A[1] holds both brackets,
                            // giving true.
                            int arrayIndexPosition = tagParts.Length - indexPosition - 1;
                            if (tagParts[arrayIndexPosition].Contains("[") && tagParts[arrayIndexPosition].Contains("]"))
                            {
                                isNextValid = true;
                            }
                        }

                        return isNextValid;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception, including one from the managers, counts as invalid.
                return false;
            }
        }

        /// <summary>
        /// 清除变量标签的缓存
        /// </summary>
        public void ClearVariableTagCache()
        {
            // Both managers' caches are cleared, and V2 additionally runs VariableTagCacheClear.
            VariableTagManager.Instance.RemoveVariableTagCache(null);
            VariableTagManagerV2.Instance.RemoveVariableTagCache(null);
            VariableTagManagerV2.Instance.VariableTagCacheClear();
        }

        /// <summary>
        /// 根据变量标签的数据类型获取寄存器
        /// </summary>
        /// <param name="deviceId">设备号</param>
        /// <param name="dataType">数据类型</param>
        /// <returns>寄存器</returns>
        public IRegisterInfo GetRegisterByVariableTagItemDataType(Guid deviceId, string dataType)
        {
            // Delegates to VariableTagManager for every device, unlike the name lookups, which
            // choose a manager per device.
            return VariableTagManager.Instance.GetRegisterByVariableTagItemDataType(deviceId, dataType);
        }
        #endregion
    }
}
