/*
 * Entry points for the structured tag library: opening the manager dialog, checking a device id
 * against a predefined device file, and looking up tags by name or id. The parsed device entries
 * are cached in a static field after the first successful read. Tag lookups do no caching: each
 * one resolves the device Guid to a port id through the current project's DeviceService and
 * reloads the tag list from StructTagCollection.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using Xceed.Wpf.Toolkit;
using System;
using System.IO;
using System.Xml.Linq;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备变量库服务层
    /// </summary>
    public class DeviceStructTagLibraryService : IDeviceStructTagLibraryService, IReadonlyDeviceStructTagService
    {
        #region 成员变量

        /// <summary>
        /// 结构化变量库插件的窗体资源
        /// </summary>
        public const string SizeResource = "StructTagLibrary";

        // 获取预定义的设备实例存储路径
        private readonly static string StructTagDeviceCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\StructTagDevices.cfg");

        // 预定义设备缓存
        private static IEnumerable<XElement> structDevices;

        #endregion

        #region 方法

        /// <summary>
        /// 打开设备变量库管理器
        /// </summary>
        public bool? OpenDeviceStructTagLibManager()
        {
            var project = HmiServices.ProjectService.CurrentProject;
            // Without an open project no dialog is shown and null is returned.
            if (project == null)
                return null;

            IWindowManager windowManager = IoC.Get<IWindowManager>();
            // Manager mode: the short constructor leaves the Select button hidden and the Save
            // button shown, with no address-type filter or device preselection.
            var deviceTagVM = new DeviceStructTagLibViewModel(project);

            // Returns the dialog result: true after OK or a successful Save, false after Cancel.
            return windowManager.ShowDialog(deviceTagVM, settings: ViewSettingsProvider.GetWindowSettings(SizeResource));
        }

        /// <summary>
        /// 判断是否为包含结构化变量的设备
        /// </summary>
        /// <param name="deviceId">设备Id</param>
        /// <returns>是包含结构化变量的设备则返回true，否则返回false</returns>
        public bool IsStructTagDevice(int deviceId)
        {
            // The file is resolved relative to the application's base directory and checked on
            // every call. If it is missing, the result is false even when the cache is filled.
            if (File.Exists(StructTagDeviceCfg))
            {
                // Once cached, later calls reuse the parsed elements and do not reread the file.
                // Each TagDevice's Id attribute is parsed as an int and compared.
                if (structDevices != null)
                    return structDevices.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);

                var document = XElement.Load(StructTagDeviceCfg);

                structDevices = GetPredefinedDevices(document);
                // A null result leaves the cache empty, so the next call loads the file again.
                if (structDevices == null)
                    return false;

                return structDevices.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);
            }
            return false;
        }

        #region 获得Element集合
        /// <summary>
        /// 获取预定义的设备实例
        /// </summary>
        /// <param name="element">放有设备实例集合的XML文档</param>
        private IEnumerable<XElement> GetPredefinedDevices(XElement element)
        {
            // Expects TagDevice elements under a TagDevices child of the root; yields null if that
            // child is absent.
            return element.Element("TagDevices")?.Elements("TagDevice");
        }
        #endregion

        /// <summary>
        /// 判断变量名称是否已存在
        /// </summary>
        /// <param name="tagName">变量名称</param>
        /// <param name="deviceId">设备Id</param>
        /// <returns>是则true，否则false</returns>
        public bool IsTagNameExists(string tagName, Guid deviceId)
        {
            // A blank name is never reported as existing.
            if (string.IsNullOrWhiteSpace(tagName))
                return false;

            var tags = StructTagCollection.LoadStructTags(
                HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId));
            // Exact, case-sensitive name comparison.
            return tags.Any(t => t.Name.Equals(tagName));
        }

        /// <summary>
        /// 通过变量名称获取变量Id
        /// </summary>
        /// <param name="tagName">变量名称</param>
        /// <param name="deviceId">设备Id</param>
        /// <returns>成功则返回变量Id，否则返回-1</returns>
        public int GetTagIdByName(string tagName, Guid deviceId)
        {
            // Returns -1 when no tag list is returned or no name matches exactly.
            return StructTagCollection.LoadStructTags(
                HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId))?.FirstOrDefault(t=>t.Name.Equals(tagName))?.Id??-1;
        }

        /// <summary>
        /// 通过变量名称获取变量地址类型
        /// </summary>
        /// <param name="tagName">变量名称</param>
        /// <param name="deviceId">设备Id</param>
        /// <returns>变量地址类型</returns>
        public AddressWidthType GetAddressTypeByTagName(string tagName, Guid deviceId)
        {
            var deviceStructTagItemUIData= StructTagCollection.LoadStructTags(
                HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId))
                .FirstOrDefault(t => t.Name.Equals(tagName));
            // The data type of the first tag whose name matches exactly.
            var dataMemberType = deviceStructTagItemUIData.DataType;

            if (deviceStructTagItemUIData.IsArray)
            {
                // For array tags, only the part before '[' is kept as the base type.
                dataMemberType = deviceStructTagItemUIData.DataType.Split('[').FirstOrDefault();
            }
            int? plcId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
            // The first register whose name equals the base type exactly (case-sensitive here,
            // unlike the view model's filter) supplies the width.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(
                plcId.Value).First(t => t.Name == dataMemberType).AddressWidth;
        }

        /// <summary>
        /// 通过变量名称获取变量数据类型
        /// </summary>
        /// <param name="tagName">变量名称</param>
        /// <param name="deviceId">设备Id</param>
        /// <returns>变量数据类型</returns>
        public string GetTagDataTypeByTagName(string tagName, Guid deviceId)
        {
            if (!string.IsNullOrWhiteSpace(tagName))
            {
                var tagItem = StructTagCollection.LoadStructTags(
                    HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId))
                    .FirstOrDefault(t => t.Name.Equals(tagName));

                if (tagItem != null)
                {
                    var dataType = tagItem.DataType;

                    if (tagItem.IsArray)
                    {
                        // 这是因为在在集合时会有一个类型是这样的XXX[ ],所以加此语句,取XXX
                        dataType = tagItem.DataType.Split('[').FirstOrDefault();
                    }

                    // For example, an array typed "XXX[ ]" returns "XXX"; scalar tags return their
                    // type unchanged.
                    return dataType;
                }
            }
            // Null for a blank name or an unknown tag.
            return null;
        }

        /// <summary>
        /// 通过变量Id和设备Id获取结构化变量对象
        /// </summary>
        /// <param name="tagId">变量Id</param>
        /// <param name="deviceId">设备Id</param>
        /// <returns>结构化变量对象</returns>
        public DeviceStructTagItemUIData GetTagById(int tagId, Guid deviceId)
        {
            // Guid.Empty and tag id 0 are both treated as "no tag".
            if (deviceId == Guid.Empty || tagId == 0)
                return null;

            int? plcId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
            // Devices without a PLC id return null even if their port has tags.
            if (!plcId.HasValue)
                return null; 

            return StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId))?.FirstOrDefault(t=>t.Id == tagId);
        }

        #region 加载变量集合
        /// <summary>
        /// 加载变量集合
        /// </summary>
        /// <param name="portId">端口Id</param>
        /// <returns>变量集合</returns>
        public List<DeviceStructTagItemUIData> LoadStructTags(int portId)
        {
            // Passes straight through to StructTagCollection by port id.
            return StructTagCollection.LoadStructTags(portId);
        }
        #endregion

        #endregion
    }
}
