/*
 * Backs the structured tag library dialog, which works either as a picker (Select button shown) or
 * as a manager (Save button shown). OnInitialize creates the Model and an empty tag list.
 * OnViewLoaded then calls InitTagList, which picks the device, loads its tags from
 * StructTagCollection by port id and preselects a tag by name. Selecting an array tag loads its
 * elements and preselects one element by index. Search filters the SourceTags snapshot into
 * TagItems. ChangedTagDetails collects element copies recorded by the view; Save writes them and
 * CanClose reverts any still pending. When an address type is given, every read of TagItems is
 * filtered by register width.
 */
using System.Collections.Generic;
using System.Linq;
using FenviDor.View;
using Caliburn.Micro;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Project;
using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备结构化变量库的ViewModel
    /// </summary>
    public class DeviceStructTagLibViewModel : ConductorWithModel<object, DeviceStructTagLibraryInfo>, IModelHost
    {
        #region 成员变量
        /// <summary>
        /// Supplies the DeviceService that maps a device Guid to the port id used by
        /// StructTagCollection and to the PLC id.
        /// </summary>
        private readonly IHmiProject _hmiProject;
        private readonly Guid _deviceId;
        /// <summary>
        /// Null only when built with the first constructor; when set, the TagItems getter filters
        /// by register width.
        /// </summary>
        private readonly AddressType? _addressType;
        /// <summary>
        /// Stays 0 when the device service finds no PLC id; it is passed to GetRegInfosByDeviceId
        /// by the TagItems filter.
        /// </summary>
        private readonly int _plcId;
        /// <summary>
        /// Name of the tag to preselect once InitTagList has loaded the tags; the match is exact
        /// and case-sensitive.
        /// </summary>
        private readonly string _defaultSelectedTagName;

        /// <summary>
        /// Used by the first array tag selection and then set to null, so later array selections
        /// start at the first element.
        /// </summary>
        private int? _defaultSelectedTagIndex;

        private IDevice selectedDevice;
        private string variableName = null;
        private List<DeviceStructTagArrayItemData> tagItemDetails;
        private List<DeviceStructTagItemUIData> tagItems;
        private DeviceStructTagArrayItemData selectedTagDetails;
        private DeviceStructTagItemUIData selectedTag;
        private bool isSelectBtnVisiable;
        private string tagItemName;
        /// <summary>
        /// Snapshot of the last loaded list; Search always filters from this, so a new query never
        /// narrows an earlier result.
        /// </summary>
        private List<DeviceStructTagItemUIData> sourceTags;

        /// <summary>
        /// Created on first access through ChangedTagDetails; filled by the view's details grid
        /// handler.
        /// </summary>
        private List<DeviceStructTagArrayItemData> changedTagDetails;
        #endregion

        #region 绑定属性

        object IModelHost.Model
        {
            get { return Model; }
        }

        /// <summary>
        /// 当前选中的合法设备属性
        /// </summary>
        public IDevice SelectedDevice
        {
            // Until a device is set, this falls back to the first device in Model, so CanImport
            // and RefreshTagList see that device; it is null only when Model has no devices.
            get { return selectedDevice ?? Model.Devices.FirstOrDefault(); }
            set
            {
                if (selectedDevice == value)
                    return;

                selectedDevice = value;
                NotifyOfPropertyChange(() => SelectedDevice);

                // A new device replaces both tag lists with that device's tags, which discards any
                // search filter.
                RefreshTagList();
            }
        }

        /// <summary>
        /// 选中的变量名属性【MA16665,支持输入变量名模糊搜索变量】
        /// </summary>
        public string VariableName
        {
            get { return variableName; }
            set
            {
                if (value.Equals(variableName))
                    return;

                variableName = value;
                NotifyOfPropertyChange(() => VariableName);
            }
        }

        /// <summary>
        /// 选中的数组变量的详细数据集合属性
        /// </summary>
        public List<DeviceStructTagArrayItemData> TagItemDetails
        {
            get { return tagItemDetails; }
            set
            {
                if (tagItemDetails == value)
                    return;

                tagItemDetails = value;
                NotifyOfPropertyChange(() => TagItemDetails);
                // CanSearch itself reads SourceTags; it is also raised here so the search command
                // is re-evaluated whenever the displayed list changes.
                NotifyOfPropertyChange(() => CanSearch);
            }
        }

        /// <summary>
        /// 设备所有变量数据集合属性
        /// </summary>
        public List<DeviceStructTagItemUIData> TagItems
        {
            get 
            {
                // With an address type, each read builds a new filtered list from the field.
                // Search results and the list assigned to SourceTags therefore also contain only
                // tags whose base type matches a register of the required width.
                if (this._addressType != null)
                    return GetValidDeviceStructTagItemDatas(this.tagItems, this._plcId, this._addressType.Value);

                return this.tagItems; 
            }
            set
            {
                if (tagItems == value)
                    return;

                tagItems = value;
                NotifyOfPropertyChange(() => TagItems);
                NotifyOfPropertyChange(() => CanSearch);
            }
        }

        /// <summary>
        /// 选中的数组变量的详细数据属性
        /// </summary>
        public DeviceStructTagArrayItemData SelectedTagDetails
        {
            get { return selectedTagDetails; }
            set
            {
                if (selectedTagDetails == value)
                    return;
                selectedTagDetails = value;
                NotifyOfPropertyChange(() => SelectedTagDetails);
                // For array tags CanSelect depends on the chosen element, so it is raised again
                // here.
                NotifyOfPropertyChange(() => CanSelect);
            }
        }

        /// <summary>
        /// 设备变量列表当前选中的变量数据属性
        /// </summary>
        public DeviceStructTagItemUIData SelectedTag
        {
            get { return selectedTag; }
            set
            {
                if (selectedTag == value)
                    return;

                selectedTag = value;
                NotifyOfPropertyChange(() => SelectedTag);

                // Runs before CanSelect is raised, so the element list and the preselected element
                // are already in place when the button state is re-evaluated.
                SelectedTagChanged();

                NotifyOfPropertyChange(() => CanSelect);
            }
        }

        /// <summary>
        /// 判断选择按钮是否显示【如果是以选择器进入将显示，如果以管理器则不显示。默认为false】
        /// </summary>
        public bool IsSelectBtnVisiable
        {
            get { return isSelectBtnVisiable; }
            set
            {
                if (isSelectBtnVisiable == value)
                    return;
                isSelectBtnVisiable = value;
                NotifyOfPropertyChange(() => IsSelectBtnVisiable);
            }
        }

        /// <summary>
        /// 判断保存按钮是否显示【如果以管理器进入将显示，如果以选择器则不显示。默认为true】
        /// </summary>
        public bool IsSaveBtnVisiable
        {
            // Always the inverse of IsSelectBtnVisiable, so the dialog shows exactly one of the
            // two buttons.
            get { return !IsSelectBtnVisiable; }
        }

        /// <summary>
        /// 设备变量名称属性
        /// </summary>
        public string TagItemName
        {
            get { return tagItemName; }
            set
            {
                if (value == tagItemName)
                    return;

                tagItemName = value;
                NotifyOfPropertyChange(() => TagItemName);
            }
        }

        /// <summary>
        /// 设备变量原数据集合属性
        /// </summary>
        public List<DeviceStructTagItemUIData> SourceTags
        {
            get { return sourceTags; }
            set
            {
                if (value == sourceTags)
                    return;
                sourceTags = value;

                // Only CanSearch is raised here; SourceTags raises no change notification of its
                // own.
                NotifyOfPropertyChange(() => CanSearch);
            }
        }

        /// <summary>
        /// 可执行导入命令的属性
        /// </summary>
        public bool CanImport
        {
            get
            {
                // Because of the SelectedDevice fallback, this is true whenever Model has at least
                // one device, even before one is chosen.
                return SelectedDevice != null;
            }
        }
        /// <summary>
        /// 可执行搜索命令的属性
        /// </summary>
        public bool CanSearch
        {
            // False for a null or empty list, e.g. before InitTagList runs or for a device with no
            // tags.
            get { return SourceTags != null && SourceTags.Count > 0; }
        }

        /// <summary>
        /// 可执行选择命令的属性
        /// </summary>
        public bool CanSelect
        {
            get
            {
                if (SelectedTag == null)
                    return false;

                // A scalar tag is enough on its own; an array tag also needs an element with an
                // Index. For example, an array tag whose element list is empty cannot be selected.
                if (SelectedTag.IsArray && (SelectedTagDetails == null || !SelectedTagDetails.Index.HasValue))
                    return false;
                
                return true;
            }
        }

        /// <summary>
        /// 变量元素变化的集合
        /// </summary>
        public List<DeviceStructTagArrayItemData> ChangedTagDetails
        {
            get
            {
                // Never null for callers; emptied by Save after a successful write and by CanClose
                // after reverting.
                if (changedTagDetails == null)
                    changedTagDetails = new List<DeviceStructTagArrayItemData>();
                return changedTagDetails;
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 构造设备结构化变量设备的的ViewModel
        /// </summary>
        /// <param name="visibility">"选择"按钮的可见性</param>
        public DeviceStructTagLibViewModel([NotNull] IHmiProject hmiProject, bool visibility = false)
        {
            // Manager form: _deviceId stays Guid.Empty and _addressType stays null, so no device
            // is preselected and no register filter is applied.
            _hmiProject = hmiProject;
            isSelectBtnVisiable = visibility;
        }
        /// <summary>
        /// 设备结构化变量设备的的ViewModel
        /// </summary>
        public DeviceStructTagLibViewModel([NotNull] IHmiProject hmiProject, Guid deviceId, AddressType addressType, bool visibility = false,
            string tagName = null, int? defaultSelectedTagIndex = null)
        {
            _hmiProject = hmiProject;
            _deviceId = deviceId;
            // The PLC id is looked up once here and stays fixed for the lifetime of the view
            // model.
            var plcId = _hmiProject.Services.DeviceService.GetPLCIdByDeviceId(_deviceId);
            if (plcId.HasValue)
                _plcId = plcId.Value;

            isSelectBtnVisiable = visibility;
            _addressType = addressType;
            _defaultSelectedTagName = tagName;
            _defaultSelectedTagIndex = defaultSelectedTagIndex;
        }

        /// <summary>
        /// override:初始化所有运行时所需信息
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.DeviceTag.VariableLibrary}");

            // Writes the field directly, so no change notifications are raised before the view
            // exists. Model.Devices reads the current project's devices on every access.
            Model = new DeviceStructTagLibraryInfo();
            tagItems = new List<DeviceStructTagItemUIData>();
        }

        /// <summary>
        /// 在ViewModel加载时执行
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Tags are loaded only once the view is loaded, not in OnInitialize.
            InitTagList();
        }

        /// <summary>
        /// 在窗口关闭时执行
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            // Any recorded element copies still pending at close are handed back for reverting and
            // then cleared, before the base class decides on closing. After a successful Save the
            // list is already empty, so nothing is reverted.
            if (ChangedTagDetails.Count > 0)
            {
                StructTagCollection.RevertStructTagDetailsChanges(_hmiProject.Services.DeviceService.GetPortId(SelectedDevice.Id), ChangedTagDetails);
                ChangedTagDetails.Clear();
            }

            base.CanClose(callback);
        }

        /// <summary>
        /// 当Tag选中的元素变化时执行
        /// </summary>
        private void SelectedTagChanged()
        {
            // 【MA16664】原来的格式是‘设备名称.变量名称’，现在是‘变量名称’，因为支持多PLC
            TagItemName = selectedTag == null ? string.Empty : selectedTag.Name;

            if (SelectedTag != null && SelectedTag.IsArray)
            {
                // Clearing first keeps CanSelect false until an element of the newly selected tag
                // is chosen.
                this.SelectedTagDetails = null;
                // The port id, not the Guid, keys StructTagCollection; the local is named deviceId
                // but holds the port id.
                int deviceId = _hmiProject.Services.DeviceService.GetPortId(SelectedDevice.Id);
                TagItemDetails = StructTagCollection.LoadStructTagDetails(deviceId, selectedTag.Id);

                if (_defaultSelectedTagIndex != null)
                {
                    // Matches on Index; if no element has the requested index, nothing is
                    // preselected.
                    var defaultTag = TagItemDetails?.FirstOrDefault(x => x.Index == _defaultSelectedTagIndex);
                    if (defaultTag != null)
                        this.SelectedTagDetails = defaultTag;

                    _defaultSelectedTagIndex = null;
                }
                else
                {
                    // With no requested index, the first element of the loaded list is
                    // preselected.
                    var defaultTag = TagItemDetails?.First();
                    if (defaultTag != null)
                        this.SelectedTagDetails = defaultTag;

                    _defaultSelectedTagIndex = null;
                }
                
            }
            else
            {
                // For a scalar tag or no tag, the element list is set to null.
                if (TagItemDetails != null)
                    TagItemDetails = null;
            }
        }

        /// <summary>
        /// 初始化结构变量列表
        /// </summary>
        private void InitTagList()
        {
            // Only the device-specific constructor sets _deviceId; otherwise SelectedDevice keeps
            // its fallback to the first device.
            if(!_deviceId.Equals(System.Guid.Empty))
            {
                // Assigning a different device runs RefreshTagList in the setter, so the tags are
                // loaded there and again below. If no device matches, the assigned value is null
                // and the getter falls back to the first device.
                SelectedDevice = Model.Devices.FirstOrDefault(t => { return t.Id == this._deviceId; });
            }
            if (SelectedDevice != null)
            {
                int portId = _hmiProject.Services.DeviceService.GetPortId(SelectedDevice.Id);
                TagItems = StructTagCollection.LoadStructTags(portId);
                // With an address type set, this stores the already filtered list, so Search works
                // only on matching tags.
                SourceTags = TagItems;
                if (TagItems != null && !string.IsNullOrWhiteSpace(_defaultSelectedTagName))
                {
                    // If no tag carries the requested name, nothing is selected and no elements
                    // are loaded.
                    var superSelected = TagItems.FirstOrDefault((x) => x.Name.Equals(_defaultSelectedTagName));
                    if (superSelected != null)
                        this.SelectedTag = superSelected;
                }
            }
        }

        /// <summary>
        /// 改方法根据变量地址类型(角度 | 扭矩)检索插件的地址类型是否对应，如果对应则加入到返回List中
        /// </summary>
        private List<DeviceStructTagItemUIData> GetValidDeviceStructTagItemDatas(List<DeviceStructTagItemUIData> sourceList, int deviceId, AddressType addressType)
        {
            // Register descriptions for the PLC; each tag's base data type is matched against
            // their names, ignoring case.
            var registerInfos = _hmiProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId).ToList();
            List<DeviceStructTagItemUIData> destList = new List<DeviceStructTagItemUIData>();
            if (sourceList != null)
            {
                foreach (var x in sourceList)
                {
                    var basicDataType = x.DataType;

                    if (x.IsArray)
                    {
                        // 这是因为在在集合时会有一个类型是这样的XXX[ ],所以加此语句,取XXX
                        basicDataType = x.DataType.Split('[').FirstOrDefault();
                    }

                    // Angle keeps tags whose type is a Word register; any other address type keeps
                    // DWord or Float registers.
                    if (addressType == AddressType.Angle)
                    {
                        if (registerInfos.Any(t => t.AddressWidth == AddressWidthType.Word && t.Name.Equals(basicDataType, StringComparison.OrdinalIgnoreCase)))
                        {
                            destList.Add(x);
                        }
                    }
                    else
                    {
                        if (registerInfos.Any(t => (t.AddressWidth == AddressWidthType.DWord || t.AddressWidth == AddressWidthType.Float) && t.Name.Equals(basicDataType, StringComparison.OrdinalIgnoreCase)))
                        {
                            destList.Add(x);
                        }
                    }
                }
            }

            // Always a new list; it is empty when sourceList is null or nothing matches.
            return destList;
        }

        /// <summary>
        /// 刷新数据列表（主要用与刷新变量集合）
        /// </summary>
        public void RefreshTagList()
        {
            // Reloads by port id and resets SourceTags, so an active search filter is dropped.
            int deviceId = _hmiProject.Services.DeviceService.GetPortId(SelectedDevice.Id);
            TagItems = StructTagCollection.LoadStructTags(deviceId);
            SourceTags = TagItems;
        }

        /// <summary>
        /// 执行导入的命令
        /// </summary>
        public void Import()
        {
            // Import is keyed by the device Guid, while the reload below uses the port id.
            var deviceId = SelectedDevice.Id;
            // 执行导入：
            StructTagCollection.Import(deviceId);

            int portId = _hmiProject.Services.DeviceService.GetPortId(deviceId);
            // 导入完成，重新加载变量：
            TagItems = StructTagCollection.LoadStructTags(portId);
            SourceTags = TagItems;

            // 需要清一下变量服务的缓存，否则直接返回旧的变量名称
            _hmiProject.Services.AddressLabelService.CleanDeviceStructTagCache(portId);
        }

        /// <summary>
        /// 执行搜索变量的命令
        /// </summary>
        public void Search()
        {
            // The match is a case-sensitive substring test against each trimmed name; the query
            // itself is not trimmed. For example, "Mo" matches " Motor1 " but not "motor2". A
            // blank query restores the full snapshot.
            var queryVairbleName = VariableName;

            if (!string.IsNullOrWhiteSpace(queryVairbleName))
            {
                TagItems = sourceTags.Where(t => t.Name.Trim().Contains(queryVairbleName)).ToList();
            }
            else
            {
                TagItems = sourceTags;
            }
        }

        /// <summary>
        /// 执行选择的命令
        /// </summary>
        public void OK()
        {
            // Closes with result true without writing anything.
            this.TryClose(true);
        }

        /// <summary>
        /// 执行保存的命令
        /// </summary>
        public void Save()
        {
            // Only a successful write clears the records and closes the dialog. On failure the
            // dialog stays open, the records are kept, and they are reverted if it is later
            // closed.
            if (StructTagCollection.SaveStructTagDetails(_hmiProject.Services.DeviceService.GetPortId(SelectedDevice.Id), ChangedTagDetails))
            {
                ChangedTagDetails.Clear();
                this.TryClose(true);
            }
        }

        /// <summary>
        /// 执行取消的命令
        /// </summary>
        public void Cancel()
        {
            // Closes with false; CanClose then reverts any recorded element copies.
            this.TryClose(false);
        }
        #endregion
    }
}
