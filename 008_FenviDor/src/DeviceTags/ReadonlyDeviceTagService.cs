/*
 * Answers read-only queries about device tags: which tags exist in the library data passed to
 * SetLibraryData, what type a tag member resolves to, and which register id or address width the
 * current project's device service has for that type. Two XML config files decide whether a device
 * id counts as a tag device or a struct tag device, and each check reloads its file.
 * SetLibraryData must run before any method that reads libraryData, which is null until then. The
 * three lookups by tag name all resolve the member type through ResolveMemberDataType and so
 * behave the same way on missing or dotted names.
 */
using KOQk4SHtEghn3oyGs1s;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Services;

namespace DeviceTags
{
    internal class ReadonlyDeviceTagService : FreezableService, N2bU8UH99CA93uiAW3s, IReadonlyDeviceTagService
    {
        /// <summary>
        /// Both paths step one directory up from the application base directory into a data folder.
        /// </summary>
        private static readonly string tagDevicesConfigPath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                         "..\\data\\dataTypes\\TagDevices.cfg");
        private static readonly string structTagDevicesConfigPath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                         "..\\data\\dataTypes\\StructTagDevices.cfg");
        private DeviceTagLibraryData libraryData;

        public void SetLibraryData(
            [NotNull] DeviceTagLibraryData deviceTagLibraryData)
            => libraryData = deviceTagLibraryData ??
                             throw new ArgumentNullException(
                                 nameof(deviceTagLibraryData));

        /// <summary>
        /// Returns true when the device has a register info whose Name exactly equals baseDataType.
        /// The comparison is case-sensitive.
        /// </summary>
        public bool IsPreDefinedDataTypeExists(int deviceId,
                                               string baseDataType) =>
            HmiServices.ProjectService.CurrentProject.Services.DeviceService
                       .GetRegInfosByDeviceId(deviceId)
                       .Any(
                           t =>
                               t.Name ==
                               baseDataType);

        /// <summary>
        /// Flattens the tags of all categories in category order.
        /// </summary>
        public IEnumerable<IDeviceTagData> GetDeviceTags() =>
            libraryData.Categorys.SelectMany(
                category =>
                    category.Tags);

        public bool IsTagDevice(int deviceId)
        {
            // A missing file means no device qualifies. The file is read from disk on every call.
            if (!File.Exists(tagDevicesConfigPath)) return false;
            var root = XElement.Load(tagDevicesConfigPath);
            var elements = GetTagDeviceElements(root);
            // Null here means the root has no TagDevices child.
            if (elements == null) return false;
            // Each TagDevice visited needs an integer Id attribute, or the call throws. Any stops
            // at the first match, so later elements are not parsed.
            return elements.Any(
                t =>
                    int.Parse(
                        t.Attribute("Id")
                         .Value) == deviceId);
        }

        public bool IsStructTagDevice(int deviceId)
        {
            if (!File.Exists(structTagDevicesConfigPath)) return false;
            var root = XElement.Load(structTagDevicesConfigPath);
            var elements = GetTagDeviceElements(root);
            if (elements == null) return false;
            return elements.Any(
                t =>
                    int.Parse(
                        t.Attribute("Id")
                         .Value) == deviceId);
        }

        /// <summary>
        /// Only matches the path root/TagDevices/TagDevice, with direct children at each level.
        /// </summary>
        private IEnumerable<XElement> GetTagDeviceElements(XElement root) =>
            root.Element("TagDevices")
                ?.Elements(
                    "TagDevice");

        public uint GetRegIdByTagName(string tagName, int deviceId)
        {
            // Takes the first tag for the device across all categories. First throws if the device
            // has no tag, or if that tag has no item named tagName.
            var tag =
                libraryData.Categorys.SelectMany(
                               category =>
                                   category.Tags)
                           .First(t => t.DeviceId == deviceId);
            var dataMemberType =
                tag.TagItemsData
                   .First(t => t.Name == tagName)
                   .Type;
            dataMemberType = ResolveMemberDataType(dataMemberType, tag);
            // Throws if no register info carries the resolved type name.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId)
                              .First(
                                  t => t.Name ==
                                       dataMemberType)
                              .Id;
        }

        private string ResolveMemberDataType(string dataType,
                                             DeviceTagData tag)
        {
            // Follows dotted member paths. For example, "A.B.C" finds child category A, then data
            // type B in it, then member C, and replaces dataType with C's DataType, which may be
            // dotted again. A plain name is returned unchanged. Any level that is not found gives
            // null, which ends the loop.
            while (dataType != null && dataType.Contains('.'))
            {
                var parts = dataType.Split('.');
                // Requires exactly three parts, so "A.B" or "A.B.C.D" throws InvalidDataException
                // with a localized message.
                if (parts.Length != 3)
                    throw new
                        InvalidDataException(
                            FenviDor.Services.Fs.StringParser.Parse(
                                "${res:DeviceTag_IllegalDataTypeMemberName}"));
                var categoryName = parts[0];
                var groupName = parts[1];
                var dataMemberName = parts[2];
                var category =
                    tag.Children.FirstOrDefault(
                        t =>
                            t.Name == categoryName);
                var group =
                    category?.DataTypes.FirstOrDefault(
                        t =>
                            t.Name ==
                            groupName);
                var member =
                    group?.Members.FirstOrDefault(
                        t =>
                            t.Name ==
                            dataMemberName);
                dataType = member?.DataType;
            }
            return dataType;
        }

        public bool IsTagNameExists(string tagName,
                                    int deviceId)
        {
            // Returns false when no tag belongs to the device.
            if (libraryData.Categorys.All(
                category =>
                    category.Tags.All(
                        tag =>
                            tag.DeviceId != deviceId)))
                return false;
            // Returns false if any of the device's tags lacks an item with this name, so the name
            // must be in every tag for the device.
            if (libraryData.Categorys.Any(
                category =>
                    category.Tags.Where(
                                tag =>
                                    tag.DeviceId == deviceId)
                            .Any(
                                 t =>
                                     t.TagItemsData.All(
                                          t2 => t2.Name != tagName))))
                return false;
            // The checks above ensure the first tag holds the name, so GetActualDataType's First
            // calls succeed. The name still fails when its dotted path resolves to null or empty.
            if (string.IsNullOrEmpty(
                GetActualDataType(tagName,
                                  deviceId))
            ) return false;
            return true;
        }

        public AddressWidthType
            GetAddressTypeByTagName(string tagName,
                                    int plcIdValue)
        {
            // Uses the same lookup as GetRegIdByTagName but returns AddressWidth. It throws in the
            // same cases.
            var tag =
                libraryData.Categorys.SelectMany(
                               category =>
                                   category.Tags)
                           .First(t => t.DeviceId == plcIdValue);
            var dataMemberType =
                tag.TagItemsData
                   .First(t => t.Name == tagName)
                   .Type;
            dataMemberType = ResolveMemberDataType(dataMemberType, tag);
            return HmiServices.ProjectService.CurrentProject.Services
                              .DeviceService
                              .GetRegInfosByDeviceId(
                                  plcIdValue)
                              .First(
                                   t =>
                                       t.Name ==
                                       dataMemberType)
                              .AddressWidth;
        }

        /// <summary>
        /// Returns the resolved type, or null when a dotted path does not resolve. It throws if the
        /// device or tag name is missing.
        /// </summary>
        public string GetActualDataType(string tagName,
                                        int deviceId)
        {
            var tag =
                libraryData.Categorys.SelectMany(
                               category =>
                                   category.Tags)
                           .First(t => t.DeviceId == deviceId);
            var dataType =
                tag.TagItemsData
                   .First(t => t.Name == tagName)
                   .Type;
            return ResolveMemberDataType(dataType, tag);
        }
    }
}
