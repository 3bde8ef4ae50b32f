/*
 * Answers questions about structured tags for a device: whether a device id is listed in an XML
 * configuration file, and, for a named tag, whether it exists, which tag has a given id, and what
 * its data type and address width are. Tag lookups turn the device GUID into a port id through the
 * current project's device service and reload that port's tag collection on every call. Names are
 * matched exactly and case-sensitively. The static constructor fixes the configuration path once,
 * relative to the application's base directory.
 */
using FenviDor.Build.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace StructTagDeviceServices
{
    class StructTagDeviceService  : FreezableService, IStructTagSource, IReadonlyDeviceStructTagService
    {
        private static readonly string DestinationConfiguration;
        private static readonly IEnumerable<XElement> getTagDevices;
        
        public bool IsStructTagDevice(int deviceId)
        {
            // A missing configuration file means no device counts as a struct-tag device.
            if (!File.Exists(StructTagDeviceService.DestinationConfiguration))
                return false;
            if (StructTagDeviceService.getTagDevices != null)
                return StructTagDeviceService.getTagDevices.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);

            // The file is read again on each call. Each TagDevice element's Id attribute is parsed
            // as an integer and compared with deviceId.
            XElement xelement = XElement.Load(StructTagDeviceService.DestinationConfiguration);
            IEnumerable<XElement> enumerable = this.ReadTagDevices(xelement);
            // A file without a TagDevices element gives null here, which also gives false.
            return enumerable != null && enumerable.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);
        }

        public bool IsTagNameExists(string tagName, Guid deviceGuid)
        {
            // An empty or whitespace name, or an empty GUID, gives false without loading any tags.
            return !string.IsNullOrWhiteSpace(tagName) && deviceGuid != Guid.Empty && StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceGuid)).Any(t => t.Name.Equals(tagName));
        }

        public AddressWidthType GetAddressTypeByTagName(string tagName, Guid deviceGuid)
        {
            DeviceStructTagItemUIData structTagItemUiData = StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceGuid)).FirstOrDefault(t => t.Name.Equals(tagName));
            string dataMemberType = (string) structTagItemUiData.DataType;
            // For an array the element type is the text before the first '[', so "INT[10]" gives
            // "INT".
            if (structTagItemUiData.IsArray)
                dataMemberType = ((string) structTagItemUiData.DataType).Split('[').FirstOrDefault();
            int? nullable = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceGuid);

            // The address width comes from the register info of the device's PLC whose name equals
            // the element type.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(nullable.Value).First(t => t.Name == dataMemberType).AddressWidth;
        }

        private IEnumerable<XElement> ReadTagDevices(XElement configuration)
        {
            // Null when the root has no TagDevices child, so callers must check for null before
            // enumerating.
            return configuration.Element("TagDevices")?.Elements("TagDevice");
        }

        DeviceStructTagItemUIData IReadonlyDeviceStructTagService.GetTagById(int tagId, Guid deviceGuid)
        {
            // An empty GUID or a tag id of 0 gives null without loading any tags.
            return deviceGuid != Guid.Empty && tagId != 0 ? StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceGuid)).FirstOrDefault(t => t.Id == tagId) : null;
        }

        public string GetTagDataTypeByTagName(string tagName, Guid deviceGuid)
        {
            if (string.IsNullOrWhiteSpace(tagName))
                return null;
            DeviceStructTagItemUIData structTagItemUiData = StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceGuid)).FirstOrDefault(t => t.Name.Equals(tagName));
            // An unknown tag name gives null rather than an empty string.
            if (structTagItemUiData == null)
                return null;
            string dataType = (string) structTagItemUiData.DataType;
            if (structTagItemUiData.IsArray)
                dataType = ((string) structTagItemUiData.DataType).Split('[').FirstOrDefault();
            return dataType;
        }

        static StructTagDeviceService()
        {
            // The path goes up one folder from the base directory and then into data\dataTypes.
            StructTagDeviceService.DestinationConfiguration = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\data\\dataTypes\\StructTagDevices.cfg");

        }
    }
}
