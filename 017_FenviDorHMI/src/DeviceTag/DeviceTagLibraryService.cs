/*
 * Keeps a device tag library that is loaded from the project's DeviceTagLibrary.cfg, and answers
 * lookups by device id about tags, data types and address widths. Attach or
 * UpdateDeviceTagLibraryData must set the library before any lookup runs. OpenDeviceTagLibManager
 * reloads the library from disk and then shows it in a modal dialog. Type lookups go through
 * GetBaseDataMemberType, which follows dotted Category.Group.Member references until it reaches a
 * plain type name. IsTagDevice caches device ids read from fixed cfg files in a static list that
 * all instances share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Device.Configuration;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using Torvoto.Infrastructure;
using System.Linq;
using FenviDor.Project;
using Torvoto;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagLibraryService : IDeviceTagLibraryService ,IReadonlyDeviceTagService
    {
        /// <summary>
        /// Replaced on every UpdateDeviceTagLibraryData call. Lookup methods read it directly, so
        /// they fail with a null reference if it has not been set.
        /// </summary>
        private DeviceTagLibraryData _deviceTagLibraryData;
        private Torvoto.Services.IEventAggregator _eventAggregator;
        public const string SizeResource = "DeviceTagLibrary";
        /// <summary>
        /// Throws on a null library. The event aggregator is stored as given and later passed to
        /// the dialog's view model.
        /// </summary>
        public void Attach([NotNull] DeviceTagLibraryData deviceTagLibraryData, Torvoto.Services.IEventAggregator eventAggregator)
        {
            _deviceTagLibraryData = deviceTagLibraryData ?? throw new ArgumentNullException("deviceTagLibraryData");
            _eventAggregator = eventAggregator;
        }
        
        /// <summary>
        /// Returns null when no project is open. Otherwise it returns the dialog result from
        /// ShowDialog.
        /// </summary>
        public bool? OpenDeviceTagLibManager()
        {
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject == null) return null;
            
            // Reloading here replaces any library that was passed to Attach.
            UpdateDeviceTagLibraryData(hmiProject.ProjectInformation.ProjectDirectory);
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var dependencyResolver = Torvoto.Infrastructure.IoC.Resolve<IDependencyResolver>();
            var stringParser = Torvoto.Infrastructure.IoC.Resolve<IStringParser>();
            DeviceTagLibViewModel viewModel = new DeviceTagLibViewModel(dependencyResolver, stringParser,
                    hmiProject, _deviceTagLibraryData, windowManager, _eventAggregator);
            return windowManager.ShowDialog(viewModel, settings:ViewSettingsProvider.GetWindowSettings(SizeResource));
        }
        public void UpdateDeviceTagLibraryData(DirectoryName projectDirectory)
        {
            // The path is relative to the project directory. A missing file yields an empty
            // library rather than an error.
            var deviceTagCfg = Path.Combine(projectDirectory, "HMI\\System\\DeviceTagLibrary.cfg");
            _deviceTagLibraryData = File.Exists(deviceTagCfg)
                ? new DeviceTagLibraryData().LoadFromFile(deviceTagCfg)
                : new DeviceTagLibraryData();
        }
        
        public bool IsPreDefinedDataTypeExists(int deviceId, string baseDataType)
        {
           // Register names are matched with case-sensitive Equals, and CurrentProject is
           // dereferenced without a check.
           return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId).Any(t => t.Name.Equals(baseDataType));
        }
        
        /// <summary>
        /// The loop keeps the last tag that matches deviceId across all categories. The result is
        /// that tag's child category names with "PreDefined" appended at the end. With no match,
        /// the result is just ["PreDefined"].
        /// </summary>
        public IList<string> GetDataTypeCategorys(int deviceId)
        {
            DeviceTagData deviceTagData = null;
            foreach (var deviceTag in _deviceTagLibraryData.Categorys.SelectMany(category => category.Tags.Where(tag => tag.DeviceId == deviceId)))
                deviceTagData = deviceTag;
            var types = deviceTagData?.Children.Select(t => t.Name).ToList();
            if (types == null) types = new List<string>();
            types.Add("PreDefined");
            return types;
        }
        
        public IEnumerable<IDeviceTagData> GetDeviceTags()
        {
            return _deviceTagLibraryData.Categorys.SelectMany(category => category.Tags);
        }
        public string GetDataType(string tagName, int deviceId)
        {
            // Takes the first tag that matches deviceId and returns the item's declared Type as
            // written, without resolving dotted references.
            DeviceTagData deviceTagData = _deviceTagLibraryData.Categorys.SelectMany(t => t.Tags.Where(tag => tag.DeviceId ==deviceId)).FirstOrDefault();
            if (deviceTagData == null)
                return null;

            var deviceTagItemDataManager = deviceTagData.TagItemsData;
            if (deviceTagItemDataManager == null) return null;
            var deviceTagItemData = deviceTagItemDataManager.FirstOrDefault(t =>t.Name==tagName);
            return deviceTagItemData?.Type;
        }

        
        public string GetDataMemberType(string tagName, int deviceId, string dataMemberType)
        {
            // First throws InvalidOperationException when no tag in any category has this device
            // id.
            var deviceTag = _deviceTagLibraryData.Categorys.SelectMany(t => t.Tags.Where(tag => tag.DeviceId == deviceId)).First();
            
            return GetBaseDataMemberType(dataMemberType, deviceTag);
        }

        public string GetActualDataType(string tagName, int deviceId)
        {
            var deviceTag = _deviceTagLibraryData.Categorys.SelectMany(t => t.Tags.Where(tag => tag.DeviceId == deviceId)).First();
            // An unknown tag name gives a null type, which GetBaseDataMemberType returns
            // unchanged.
            DeviceTagItemData deviceTagItemData = deviceTag.TagItemsData.FirstOrDefault(t => t.Name == tagName);
            string dataMemberType = deviceTagItemData?.Type;
            return GetBaseDataMemberType(dataMemberType, deviceTag);
        }

        /// <summary>
        /// Resolves references such as "Motors.Drive.Speed": category Motors, then its data type
        /// Drive, then its member Speed. That member's DataType replaces the value, and the loop
        /// repeats if the new value is also dotted. A miss at any level yields null, which ends the
        /// loop. A dotted name with other than three parts throws InvalidDataException.
        /// </summary>
        public string GetBaseDataMemberType(string dataMemberType, DeviceTagData deviceTag)
        {
            while (dataMemberType != null && dataMemberType.Contains('.'))
            {
                string[] array = dataMemberType.Split('.');
                if (array.Length != 3)
                    throw new InvalidDataException(StringParser.Parse("${res:DeviceTag_IllegalDataTypeMemberName}"));
                string categoryName = array[0];
                string groupName = array[1];
                string dataMemberName = array[2];
                var dataTypeCategoryData = deviceTag.Children.FirstOrDefault(t => t.Name == categoryName);
                var dataTypeData= dataTypeCategoryData?.DataTypes.FirstOrDefault(t => t.Name == groupName);
                var dataTypeMemberData = dataTypeData?.Members.FirstOrDefault(t => t.Name == dataMemberName);
                dataMemberType = dataTypeMemberData?.DataType;
            }

            return dataMemberType;
        }

        #region 是否为TagVariable
        /// <summary>
        /// Both files are resolved one directory above the application base directory.
        /// </summary>
        private static readonly string TagDeviceCfg =
           Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\TagDevices.cfg");

        private static readonly string VariableTagDeviceCfg =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\StructTagDevices.cfg");
        private static XElement _xElementTagDevice = null;
        private static XElement _xElementVariableTagDevice = null;
        /// <summary>
        /// Public and static, so it is shared by every instance. Once it has entries, IsTagDevice
        /// answers from it and reads no file.
        /// </summary>
        public static List<int> TagDeviceList = new List<int>();

        public bool IsTagDevice(int deviceId)
        {
            if (TagDeviceList.Count > 0)
            {
                if (TagDeviceList.IndexOf(deviceId) >= 0)
                    return true;
                else
                    return false;
            }

            // If TagDeviceList is empty and TagDevices.cfg is absent, the method returns false and
            // caches nothing.
            if (File.Exists(TagDeviceCfg))
            {
                if (TagDeviceList.IndexOf(deviceId) >= 0)
                    return true;

                // Each XElement is loaded once per process and then reused.
                if (_xElementTagDevice == null)
                {
                    _xElementTagDevice = XElement.Load(TagDeviceCfg);
                }

                var predefinedDevices = GetPredefinedDevices(_xElementTagDevice);

                IEnumerable<XElement> structpredefinedDevices = null;
                // The struct device file is added only when the current project supports variable
                // tags. The list is filled only once, so later changes to this setting do not
                // affect the cached ids.
                if (FsProjectService.CurrentProject?.HMIInfo.HMIConfig.IsSupportVariableTag == true)
                {
                    if (_xElementVariableTagDevice == null)
                    {
                        _xElementVariableTagDevice = XElement.Load(VariableTagDeviceCfg);
                    }

                    structpredefinedDevices = GetPredefinedDevices(_xElementVariableTagDevice);
                }
                

                IEnumerable<XElement> xePreDefinedDevices = structpredefinedDevices == null? predefinedDevices: predefinedDevices.Concat(structpredefinedDevices);

                if (TagDeviceList.Count <=0)
                {
                    foreach (var ele in xePreDefinedDevices)
                    {
                        // Every TagDevice element needs an integer Id attribute. Otherwise
                        // int.Parse throws and the fill stops partway through.
                        int ele_value = int.Parse(ele.Attribute("Id").Value);
                        if (TagDeviceList.IndexOf(ele_value) < 0)
                        {
                            TagDeviceList.Add(ele_value);
                        }
                    }

                }              

                return xePreDefinedDevices == null ? false : TagDeviceList.IndexOf(deviceId) >= 0;
            }

            return false;

        }

        /// <summary>
        /// Returns false when no tag has this device id. It also returns false when any matching
        /// tag lacks an item with this name. Otherwise it returns true only if the resolved base
        /// type is non-empty.
        /// </summary>
        public bool IsTagNameExists(string tagName, int deviceId)
        {
            if (_deviceTagLibraryData.Categorys.All(t => t.Tags.All(tag => tag.DeviceId !=deviceId)))
                return false;
            if (_deviceTagLibraryData.Categorys.Any(category =>
                category.Tags.Where(tag =>tag.DeviceId ==deviceId)
                    .Any(tag => tag.TagItemsData.All(t => t.Name != tagName))))
                return false;

            var dataType = GetActualDataType(tagName,deviceId);
            if (string.IsNullOrEmpty(dataType))
                return false;

            return true;
        }

        /// <summary>
        /// 根据变量名获取变量的寻址类型
        /// </summary>
        /// <param name="tagName"></param>
        public AddressWidthType GetAddressTypeByTagName(string tagName, int plcIdValue)
        {
            // Each First throws if there is no tag for the device, no item with this name, or no
            // register whose name equals the resolved base type. For example, an item of type
            // "A.B.C" resolves to that member's DataType, and the register with that name supplies
            // the AddressWidth.
            var deviceTag = _deviceTagLibraryData.Categorys.SelectMany(t => t.Tags.Where(tag => tag.DeviceId == plcIdValue)).First();
            string dataMemberType = deviceTag.TagItemsData.First(t => t.Name == tagName).Type;
            dataMemberType = GetBaseDataMemberType(dataMemberType, deviceTag);
            var regInfo = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(plcIdValue).First(t => t.Name == dataMemberType);
            return regInfo.AddressWidth;
        }

        private IEnumerable<XElement> GetPredefinedDevices(XElement element)
        {
            // Returns null when the root has no TagDevices child.
            return element.Element("TagDevices")?.Elements("TagDevice");
        }

        #endregion

        #region Hmi Service
        /// <summary>
        /// Wraps each register info of the device as a data type that uses the register name as
        /// both its name and its description, with an empty member list.
        /// </summary>
        public IEnumerable<IDataTypeData> GetPreDefinedDataTypesByDeviceId(int deviceId)
        {
            return HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId).Select(registerInfo => new DataTypeData (new FenviDor.DeviceTag.DataTypeDataDto
            {
                Name = registerInfo.Name,
                Description = registerInfo.Name,
                Members = new List<FenviDor.DeviceTag.DataTypeMemberDataDto>()
            }));
        }
        #endregion
    }
}
