/*
 * Answers questions about struct tags and the devices that support them, using two sources: an XML
 * file listing struct-tag device ids, and the struct tags loaded for a device's port in the
 * current project. IsStructTagDevice reads the XML file, and the other lookups go through
 * StructTagCollection. Device Guids are mapped to a port id, and for address widths also to a PLC
 * id. No per-instance state is kept, and the file path is fixed once per process.
 */
namespace DeviceTagLookup
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using FenviDor.Build.Services;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;

    internal class StructTagDeviceService : FreezableService, IStructTagCatalog, IReadonlyDeviceStructTagService
    {
        /// <summary>
        /// Set only by the static constructor to a file one directory above the application base
        /// directory.
        /// </summary>
        private static readonly string structTagFilePath;
        private static readonly IEnumerable<XElement> tagDevices;
        public bool IsStructTagDevice(int deviceId)
        {
            if (!File.Exists(structTagFilePath))
            {
                return false;
            }

            if (tagDevices != null)
            {
                return tagDevices.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);
            }

            // Without a cached sequence, the file is read and parsed again on every call; if the
            // root has no TagDevices element, the result is false.
            var root = LoadStructTagFile(structTagFilePath);
            var tagDeviceElements = GetTagDevicesElement(root);
            if (tagDeviceElements != null)
            {
                // Each TagDevice needs an integer Id attribute; a missing or non-numeric Id makes
                // the call throw.
                return tagDeviceElements.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);
            }

            return false;
        }

        public bool IsTagNameExists(string tagName, Guid deviceId)
        {
            if (String.IsNullOrWhiteSpace(tagName))
            {
                return false;
            }

            if (deviceId == Guid.Empty)
            {
                return false;
            }

            // Names are matched with case-sensitive ordinal Equals against tags loaded fresh for
            // the device's port.
            return StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId)).Any(t => t.Name.Equals(tagName));
        }

        public AddressWidthType GetAddressTypeByTagName(string tagName, Guid deviceId)
        {
            // The tag must exist; an unmatched name leaves tagItemUIData null and the IsArray
            // check throws.
            var tagItemUIData = StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId)).FirstOrDefault(t => t.Name.Equals(tagName));
            var regId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
            string dataMemberType;
            if (!tagItemUIData.IsArray)
            {
                dataMemberType = (string)tagItemUIData.DataType;
            }
            else
            {
                // Array types keep the text before the first '[', so "INT[10]" gives "INT".
                dataMemberType = tagItemUIData.DataType.Split(new[] { '[' }).FirstOrDefault();
            }

            // regId must have a value, and a register info whose Name equals the element type must
            // exist, or Value or First throws.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(regId.Value).First(t => (string)t.Name == dataMemberType).AddressWidth;
        }
        private static IEnumerable<XElement> GetTagDevicesElement(XElement root)
        {
            return root.Element("TagDevices")?.Elements("TagDevice");
        }

        private static XElement LoadStructTagFile(string path)
        {
            // With DTDs prohibited and no resolver, a file containing a DOCTYPE raises
            // XmlException and no external resources are fetched.
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
            using (var reader = XmlReader.Create(path, settings))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// Explicit implementation, callable only through the interface; an empty Guid or tag id 0
        /// returns null before any tags are loaded.
        /// </summary>
        DeviceStructTagItemUIData IReadonlyDeviceStructTagService.GetTagById(int tagId, Guid deviceId)
        {
            if (deviceId == Guid.Empty)
            {
                return null;
            }

            if (tagId == 0)
            {
                return null;
            }

            return StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId)).FirstOrDefault(t => t.Id == tagId);
        }

        public string GetTagDataTypeByTagName(string tagName, Guid deviceId)
        {
            if (String.IsNullOrWhiteSpace(tagName))
            {
                return null;
            }

            var tagItemUIData = StructTagCollection.LoadStructTags(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPortId(deviceId)).FirstOrDefault(t => t.Name.Equals(tagName));
            if (tagItemUIData == null)
            {
                // An unknown name yields null here instead of throwing.
                return null;
            }

            string dataMemberType;
            if (!tagItemUIData.IsArray)
            {
                dataMemberType = (string)tagItemUIData.DataType;
            }
            else
            {
                dataMemberType = tagItemUIData.DataType.Split(new[] { '[' }).FirstOrDefault();
            }

            return dataMemberType;
        }

        static StructTagDeviceService()
        {
            // The separators are hard-coded backslashes.
            structTagFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\data\\dataTypes\\StructTagDevices.cfg");
        }
    }
}
