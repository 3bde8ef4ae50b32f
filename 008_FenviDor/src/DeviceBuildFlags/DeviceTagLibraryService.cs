/*
 * Answers questions about device tags by combining two sources: a tag library object stored by
 * SetLibraryData, and the current project's register infos for a device id. Tag lookups take the
 * first tag whose DeviceId matches and pick its item by name. ExactDataTypeName then resolves the
 * item's Type into a plain type name, and the register info with that name supplies the register
 * id or address width. IsTagDevice answers from a static id set that is filled from an XML config
 * file found relative to the application directory. SetLibraryData must run before any method that
 * reads the library, since each of them casts the stored object.
 */
namespace DeviceBuildFlags
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using Torvoto.Annotations;
    using FenviDor.Build.Services;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Models.DeviceTag;
    using FenviDor.Hmi.Services;
    using FenviDor.Services;

    internal class DeviceTagLibraryService : FreezableService, DeviceSettings, IReadonlyDeviceTagService
    {
        #region Static Fields

        /// <summary>
        /// Path of the tag device config, set once in the static constructor relative to the
        /// application base directory.
        /// </summary>
        private static readonly string TagsCfg;

        #endregion

        #region Fields

        /// <summary>
        /// Held as object and cast to DeviceTagLibraryData on each use; until SetLibraryData runs
        /// it is null, and the library lookups throw NullReferenceException.
        /// </summary>
        private object _data;
        /// <summary>
        /// TagDevice elements from the config, kept so that this instance parses the file at most
        /// once.
        /// </summary>
        private IEnumerable<XElement> cachedTagDevices;

        /// <summary>
        /// 设备id缓存。
        /// </summary>
        public static Dictionary<int, int> loadedDeviceIds;

        #endregion

        #region Constructors and Destructors

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DeviceTagLibraryService()
        {
            TagsCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\TagDevices.cfg");
            // Shared by all instances; once it holds any id, IsTagDevice answers from it alone and
            // never reads the file again.
            loadedDeviceIds = new Dictionary<int, int>();
        }

        #endregion

        #region Public Methods and Operators

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetLibraryData([NotNull] DeviceTagLibraryData deviceTagLibraryData)
        {
            _data = deviceTagLibraryData ?? throw new ArgumentNullException(nameof(deviceTagLibraryData));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsPreDefinedDataTypeExists(int deviceId, string baseDataType)
        {
            // True only when the device has a register info whose Name equals baseDataType
            // exactly.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId)
                              .Any(t => t.Name == baseDataType);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<IDeviceTagData> GetDeviceTags()
        {
            // Flattens every category's tags into one lazily evaluated sequence.
            return ((DeviceTagLibraryData)this._data).Categorys.SelectMany(category => category.Tags);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsTagDevice(int deviceId)
        {
            // If the config lists no devices, the set stays empty, so every call comes back here
            // and reuses the cached elements.
            if (loadedDeviceIds.Count > 0)
            {
                return loadedDeviceIds.ContainsKey(deviceId);
            }
            // A missing file gives false and caches nothing, so a file added later is still picked
            // up.
            if (!File.Exists(TagsCfg))
            {
                return false;
            }
            var tagDevices = cachedTagDevices;
            if (tagDevices == null)
            {
                XElement root;
                // DTDs are prohibited and there is no resolver, so the config cannot pull in
                // external entities.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(TagsCfg, settings))
                {
                    root = XElement.Load(reader);
                }
                tagDevices = GetTagDeviceElements(root);
                // A root without a TagDevices child is not cached, so the file is loaded again on
                // the next call.
                if (tagDevices == null)
                {
                    return false;
                }
                cachedTagDevices = tagDevices;
            }
            foreach (var deviceIdElement in tagDevices)
            {
                var attribute = deviceIdElement.Attribute("Id");
                // Each TagDevice needs an Id attribute holding an integer; a missing attribute or
                // a non-numeric value throws.
                int i = int.Parse(attribute.Value);
                // Repeated ids are skipped so Add never throws on a duplicate.
                if (loadedDeviceIds.ContainsKey(i))
                {
                    continue;
                }

                loadedDeviceIds.Add(i, i);
            }
            return loadedDeviceIds.ContainsKey(deviceId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public uint GetRegIdByTagName(string tagName, int deviceId)
        {
            // Only the first tag for the device is used, even if several categories hold one;
            // First throws InvalidOperationException when no tag matches.
            var tag = ((DeviceTagLibraryData)this._data).Categorys.SelectMany(category => category.Tags.Where(t => t.DeviceId == deviceId))
                                     .First();
            // Throws if that tag has no item named tagName.
            var dataMemberType = tag.TagItemsData.First(item => item.Name == tagName).Type;
            dataMemberType = this.ExactDataTypeName(dataMemberType, tag);

            // Returns the Id of the register info whose Name equals the resolved type; it throws
            // if no register info has that name.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId)
                              .First(t => t.Name == dataMemberType)
                              .Id;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsTagNameExists(string tagName, int deviceId)
        {
            // False when no tag in any category has this device id.
            if (((DeviceTagLibraryData)this._data).Categorys.All(category => category.Tags.All(tag => tag.DeviceId != deviceId)))
            {
                return false;
            }
            // Also false when any tag of the device lacks an item named tagName, so the name must
            // be present on every such tag.
            if (((DeviceTagLibraryData)this._data).Categorys.Any(category => category.Tags.Where(tag => tag.DeviceId == deviceId).Any(tag => tag.TagItemsData.All(t => t.Name != tagName))))
            {
                return false;
            }
            // Finally, the item's type must resolve to a non-empty name; a dotted reference that
            // fails to resolve yields null, so the result is false.
            return !string.IsNullOrEmpty(this.GetActualDataType(tagName, deviceId));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AddressWidthType GetAddressTypeByTagName(string tagName, int plcIdValue)
        {
            var tag = ((DeviceTagLibraryData)this._data).Categorys.SelectMany(category => category.Tags.Where(t => t.DeviceId == plcIdValue))
                                     .First();
            var dataMemberType = tag.TagItemsData.First(item => item.Name == tagName).Type;
            dataMemberType = this.ExactDataTypeName(dataMemberType, tag);

            // Same lookup as GetRegIdByTagName, but returns the register's AddressWidth.
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(plcIdValue)
                              .First(t => t.Name == dataMemberType)
                              .AddressWidth;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetActualDataType(string tagName, int deviceId)
        {
            var tag = ((DeviceTagLibraryData)this._data).Categorys.SelectMany(category => category.Tags.Where(t => t.DeviceId == deviceId))
                                     .First();
            var dataMemberType = tag.TagItemsData.First(item => item.Name == tagName).Type;
            return this.ExactDataTypeName(dataMemberType, tag);
        }

        #endregion

        #region Methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IEnumerable<XElement> GetTagDeviceElements(XElement root)
        {
            // Null when the root has no TagDevices child; otherwise a lazy sequence of its
            // TagDevice children.
            return root.Element("TagDevices")?.Elements("TagDevice");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ExactDataTypeName(string dataMemberType, DeviceTagData tag)
        {
            // Example: "Cat.Grp.Mem" finds the child named Cat, its data type Grp and that type's
            // member Mem, then takes Mem's DataType. If that is dotted again, the loop repeats. It
            // ends on a name without a dot, or on null when any lookup finds nothing.
            while (dataMemberType != null && dataMemberType.Contains('.'))
            {
                var dataTypeNameFieldNames = dataMemberType.Split('.');
                // A dotted name must have exactly three parts; "A.B" or "A.B.C.D" throws
                // InvalidDataException with a resource-based message.
                if (dataTypeNameFieldNames.Length != 3)
                {
                    throw new InvalidDataException(Fs.StringParser.Parse("${res:DeviceTag_IllegalDataTypeMemberName}"));
                }
                var categoryName = dataTypeNameFieldNames[0];
                var groupName = dataTypeNameFieldNames[1];
                var dataMemberName = dataTypeNameFieldNames[2];
                var dataTypeCategory =
                    tag.Children.FirstOrDefault(
                                                tt => tt.Name == categoryName);
                var dataType = dataTypeCategory == null ? null : dataTypeCategory.DataTypes.FirstOrDefault(dt => dt.Name == groupName);
                var dataMemberTypeName = dataType == null ? null : dataType.Members.FirstOrDefault(m => m.Name == dataMemberName);
                dataMemberType = dataMemberTypeName == null ? null : dataMemberTypeName.DataType;
            }

            return dataMemberType;
        }

        #endregion
    }
}
