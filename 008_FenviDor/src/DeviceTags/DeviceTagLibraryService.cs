/*
 * Answers device-tag questions for the current project: whether a device id is a tag device listed
 * in a config file, whether a tag name exists for a device, and which register id or address width
 * a tag resolves to. Tag lookups read the library data stored by SetDeviceTagLibrary, so that call
 * must come first; before it, the stored value is null and reading its categories throws. Dotted
 * tag types are resolved through the tag's category, data type and member tree until a plain type
 * remains. That name is then matched against the register infos the project's device service
 * returns for the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using Torvoto.Annotations;
using FenviDor.Build.Services;
using FenviDor.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;

namespace DeviceTags
{
	internal class DeviceTagLibraryService : FreezableService, DeviceTagAccess.IDeviceTagService, IReadonlyDeviceTagService
	{
        /// <summary>
        /// 设备辅助标签文件夹
        /// </summary>
        private static readonly String PLC_TAGS_FILEDIR = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\TagDevices.cfg");
		/// <summary>
		/// Held as object and cast to DeviceTagLibraryData at each use; null until
		/// SetDeviceTagLibrary runs.
		/// </summary>
		private object  _deviceTagLibData; // DeviceTagLibraryData
        /// <summary>
        /// TagDevice elements from the config file, loaded once by the first IsTagDevice call that
        /// finds the file.
        /// </summary>
        private IEnumerable<XElement> _tagDevicesXElement;
        /// <summary>
        /// Static, so it is shared by all instances, and each id is both key and value. Once it is
        /// non-empty, IsTagDevice answers from it alone, so ids added to the file later are never
        /// read.
        /// </summary>
        public static Dictionary<Int32, Int32> registeredDeviceIds = new Dictionary<Int32, Int32>();

        #region IDeviceTagService 成员

        public void SetDeviceTagLibrary([NotNull] DeviceTagLibraryData deviceTagLibraryData)
        {
            if (null == deviceTagLibraryData)
            {
                throw new ArgumentNullException("deviceTagLibraryData");
            }

            this._deviceTagLibData = deviceTagLibraryData;
        }

        public bool IsPreDefinedDataTypeExists(int deviceId, string baseDataType)
        {
			return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId).Any(t => t.Name == baseDataType);
        }

        [NotNull]
        public IEnumerable<IDeviceTagData> GetDeviceTags()
        {
            return ((DeviceTagLibraryData)_deviceTagLibData)
                .Categorys
                .SelectMany(category => category.Tags);
        }

        public bool IsTagDevice(int deviceId)
        {
            if (registeredDeviceIds.Count > 0)
            {
                return registeredDeviceIds.ContainsKey(deviceId);
            }

            // A missing file means no tag devices. Nothing is cached, so the file is checked again
            // on the next call.
            if (!File.Exists(PLC_TAGS_FILEDIR))
            {
                return false;
            }

            IEnumerable<XElement> tagDevicesXElement = _tagDevicesXElement;
            if (tagDevicesXElement == null)
            {
                XElement plcConfig = XElement.Load(PLC_TAGS_FILEDIR);
                tagDevicesXElement = GetTagDeviceElements(plcConfig);

                // The null-conditional in GetTagDeviceElements yields null when the root has no
                // TagDevices element.
                if (tagDevicesXElement == null)
                {
                    return false;
                }

                _tagDevicesXElement = tagDevicesXElement;
            }

            foreach (var dev in tagDevicesXElement)
            {
                // Each TagDevice needs an integer Id attribute; a missing attribute or non-numeric
                // text throws.
                int id = int.Parse(dev.Attribute("Id").Value);

                // Skips ids already present, since Dictionary.Add throws on a duplicate key.
                if (!(!registeredDeviceIds.ContainsKey(id)))
                {
                    continue;
                }

                registeredDeviceIds.Add(id, id);
            }

            return registeredDeviceIds.ContainsKey(deviceId);
        }

        private IEnumerable<XElement> GetTagDeviceElements(XElement plcConfig)
        {
            return (plcConfig.Element("TagDevices"))?.Elements("TagDevice");
        }

        public uint GetRegIdByTagName(string tagName, int deviceId)
        {
            // Uses the first tag whose DeviceId matches; First throws if there is none, as does
            // the next line if that tag has no item named tagName.
            var deviceTag = ((DeviceTagLibraryData)_deviceTagLibData)
                .Categorys
                .SelectMany(category => category.Tags.Where(tag => tag.DeviceId == deviceId))
                .First();

            string dataMemberType = deviceTag.TagItemsData.First(tagItem => tagItem.Name == tagName).Type;

            dataMemberType = GetActualDataType(dataMemberType, deviceTag);

            // Picks the first register info named like the resolved type; First throws when none
            // matches, including when resolution returned null.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId).First(t => t.Name == dataMemberType).Id;
        }

        public string GetActualDataType(string tagName, int deviceId)
        {
            var deviceTag = ((DeviceTagLibraryData)_deviceTagLibData)
                .Categorys
                .SelectMany(category => category.Tags.Where(tag => tag.DeviceId == deviceId))
                .First();

            string baseDataType = deviceTag.TagItemsData.First(tagItem => tagItem.Name == tagName).Type;

            return GetActualDataType(baseDataType, deviceTag);
        }

        private string GetActualDataType(string dataMemberType, DeviceTagData deviceTag)
        {
            // Each pass replaces a Category.DataType.Member path with that member's DataType, so
            // chained paths are followed. For example, "A.B.C" finds member C of data type B in
            // category A; if its DataType is "Int16", the loop ends there. Any missing step yields
            // null and stops the loop.
            while (dataMemberType != null && dataMemberType.Contains('.'))
            {
                var dataItem = dataMemberType.Split('.');

                // Exactly three parts are required: "A.B" or "A.B.C.D" throws with a localized
                // message.
                if (dataItem.Length != 3)
                {
                    throw new InvalidDataException(FenviDor.Services.Fs.StringParser.Parse("${res:DeviceTag_IllegalDataTypeMemberName}"));
                }

                string categoryName = dataItem[0];
                string groupName = dataItem[1];
                var dataItemName = dataItem[2];
                string actualDataType = null;

                var dataCategory = deviceTag.Children.FirstOrDefault(t => t.Name == categoryName);

                if (dataCategory != null)
                {
                    var dataType = dataCategory.DataTypes.FirstOrDefault(t => t.Name == groupName);

                    if (dataType != null)
                    {
                        var dataItemMember = dataType.Members.FirstOrDefault(t => t.Name == dataItemName);
                        if (dataItemMember != null)
                        {
                            actualDataType = dataItemMember.DataType;
                        }
                    }
                }

                dataMemberType = actualDataType;
            }
            
            return dataMemberType;
        }

        public bool IsTagNameExists(string tagName, int deviceId)
        {
            var categories = ((DeviceTagLibraryData)_deviceTagLibData).Categorys;

            // The answer is false when no tag has this device id.
            if (categories.All(category => category.Tags.All(tag => tag.DeviceId != deviceId)))
            {
                return false;
            }

            // The answer is false if any tag of this device lacks an item with the name. Otherwise
            // the name counts as existing only if its type resolves to a non-empty string.
            if (categories.Any(category => category.Tags.Where(tag => tag.DeviceId == deviceId).Any(tag => tag.TagItemsData.All(tagItem => tagItem.Name != tagName))))
            {
                return false;
            }

            return !string.IsNullOrEmpty(GetActualDataType(tagName, deviceId));
        }

        public AddressWidthType GetAddressTypeByTagName(string tagName, int deviceId)
        {
            int plcIdValue = deviceId;

            var deviceTag = ((DeviceTagLibraryData)_deviceTagLibData)
                .Categorys
                .SelectMany(category => category.Tags.Where(tag => tag.DeviceId == plcIdValue))
                .First();

            string dataMemberType = deviceTag.TagItemsData.First(tagItem => tagItem.Name == tagName).Type;

            dataMemberType = GetActualDataType(dataMemberType, deviceTag);

            // Follows the same lookup as GetRegIdByTagName but returns the register's AddressWidth
            // instead of its Id.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(plcIdValue).First(t => t.Name == dataMemberType).AddressWidth;
        }

        #endregion
    }

}
