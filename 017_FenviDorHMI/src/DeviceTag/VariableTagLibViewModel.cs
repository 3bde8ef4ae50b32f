/*
 * Backs a dialog for browsing, searching, importing and commenting the variable tags of a
 * project's devices, and for picking one tag name. Two managers serve the data:
 * VariableTagManagerV2 when IsNewVariableTagDriver holds for the selected device, and
 * VariableTagManager otherwise. Almost every method branches on that check. Control runs from
 * OnViewLoaded through InitVariableTagTree to RefreshVariableTagTree, which loads the tree;
 * selecting a tree node fills the tag list, and selecting list items sets SelectedVariableName and
 * records snapshots whose comments Save writes back. A tag name and index given to a constructor
 * are focused once after loading, through a delayed timer callback and the next list refresh, and
 * Import runs a driver-specific dialog and init call before reloading or resetting the view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor.DAL;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport;
using FenviDor.Hmi.DeviceTag.CodeSysTagImport;
using FenviDor.Hmi.DeviceTag.IconCipImport;
using FenviDor.Hmi.DeviceTag.ABCompactImport;
using FenviDor.Hmi.DeviceTag.SiemensTagImport;
using FenviDor.Hmi.DeviceTag.OmronTagImport;
using FenviDor.Hmi.DeviceTag.KEYENCEImport;
using FenviDor.Hmi.DeviceTag.SuperConImport;
using FenviDor.Hmi.DeviceTag.INVTTagImport;
using FenviDor.Hmi.DeviceTag.IsInovanceCodesysImport;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using Microsoft.Win32;
using Convert = System.Convert;
using MessageBox = System.Windows.MessageBox;
using MessageService = ICSharpCode.Core.MessageService;
using DialogMessageService = Torvoto.Presentation.Services.MessageService;
using FsMessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;
using LoggingService = FenviDor.Services.Fs.LoggingService;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// Conducts child items with a VariableTagLibraryInfo model that OnInitialize creates fresh;
    /// IModelHost exposes that same model as an untyped object.
    /// </summary>
    public class VariableTagLibViewModel : ConductorWithModel<object, VariableTagLibraryInfo>,
        IModelHost
    {
        private readonly IHmiProject _hmiProject;

        /// <summary>
        /// Device to preselect on load. It stays Guid.Empty with the first constructor, and
        /// InitVariableTagTree then leaves SelectedDevice on its fallback to the first device.
        /// </summary>
        private readonly Guid _deviceId;

        /// <summary>
        /// Address type passed to every tree load, list load and search; null when the first
        /// constructor is used.
        /// </summary>
        private readonly AddressType? _addressType;

        /// <summary>
        /// Full name of the tag to focus after the tree loads. It is consumed once: by the timer
        /// callback when an index is also pending, otherwise by RefreshVariableTagListView. While
        /// it is non-empty, RefreshVariableTagTree passes isLoadAll as true.
        /// </summary>
        private string _lastSelectedTagName;

        /// <summary>
        /// Array index of the tag to select; the first list refresh after loading consumes it and
        /// sets it back to null.
        /// </summary>
        private int? _lastSelectedTagIndex;

        /// <summary>
        /// Copy of the initial tag name that is never cleared. It breaks ties when several array
        /// items in the list share the pending index.
        /// </summary>
        private string _lastSelectedTagName1;

        /// <summary>
        /// Becomes true only after the first tree load in OnViewLoaded, so the SelectedDevice
        /// setter does not reload the tree while InitVariableTagTree is choosing the device.
        /// </summary>
        private bool _isViewLoaded;

        /// <summary>
        /// View captured on load. RefreshVariableTagListView and ListViewMouseDoubleClick use its
        /// TagDetailList and TagTreeView for focus and scrolling.
        /// </summary>
        private VariableTagLibView _currentView;
        /// <summary>
        /// Keeps the one-shot focus timer referenced until it fires; each refresh with a pending
        /// tag name replaces it with a new one.
        /// </summary>
        private System.Threading.Timer timer;
        private IDevice selectedDevice;
        private VariableTagTreeNode variableTagTreeNodes;
        private List<VariableTagListItem> tagListItems;
        private VariableTagListItem selectedTagItem;
        private string selectedVariableName;
        private bool showComments;
        private bool isSelectBtnVisiable;
        /// <summary>
        /// Snapshots (Id, FullName, Comments) of list items selected since the last save or list
        /// clear, at most one per Id. CanSave is true while it is non-empty, and Save writes
        /// comments only for these items.
        /// </summary>
        private bool isCleckOnse;
        private List<VariableTagListItem> clickedTagListItems = new List<VariableTagListItem>();

        object IModelHost.Model => Model;

        public IDevice SelectedDevice
        {
            // When no device was chosen the getter returns the first device of Model, so it reads
            // the model OnInitialize creates and yields null only when the model has no devices.
            get
            {
                if (selectedDevice == null)
                {
                    return Model.Devices.FirstOrDefault();
                }

                return selectedDevice;
            }

            set
            {
                if (selectedDevice == value)
                {
                    return;
                }

                selectedDevice = value;

                NotifyOfPropertyChange(() => SelectedDevice);

                // Before the view has loaded, InitVariableTagTree does the reload itself.
                // Resetting showComments to false first makes the ShowComments assignment inside
                // RefreshVariableTagTree treat a stored true as a change, so the flag is applied
                // to the new tree.
                if (_isViewLoaded)
                {
                    showComments = false;
                    RefreshVariableTagTree();
                }
            }
        }

        public bool _deviceIsEnable { get; set; }

        /// <summary>
        /// 变量驱动设备可用性
        /// </summary>
        public bool DeviceIsEnable
        {
            get { return _deviceIsEnable; }
            set
            {
                // Backed by the public _deviceIsEnable property; writing through DeviceIsEnable
                // also raises the change notification, writing _deviceIsEnable directly does not.
                _deviceIsEnable = value;
                NotifyOfPropertyChange(() => DeviceIsEnable);
            }
        }

        /// <summary>
        /// Root of the displayed tree. Each refresh first sets it to null, then to the manager's
        /// result; the fallback import path assigns the node that the manager's Import filled in.
        /// </summary>
        public VariableTagTreeNode VariableTagTreeNodes
        {
            get { return variableTagTreeNodes; }
            set
            {
                if (value == variableTagTreeNodes)
                {
                    return;
                }

                variableTagTreeNodes = value;
                NotifyOfPropertyChange(() => VariableTagTreeNodes);
            }
        }

        /// <summary>
        /// Items shown in the detail list: either the children of the selected tree node or search
        /// results. It is null after ClearVariableTagList and after a successful import.
        /// </summary>
        public List<VariableTagListItem> TagListItems
        {
            get { return tagListItems; }
            set
            {
                if (tagListItems == value)
                {
                    return;
                }

                tagListItems = value;
                NotifyOfPropertyChange(() => TagListItems);
            }
        }

        public VariableTagListItem SelectedTagItem
        {
            get { return selectedTagItem; }
            set
            {
                if (selectedTagItem == value)
                {
                    return;
                }

                selectedTagItem = value;

                // Runs before the notifications, so the snapshot list and SelectedVariableName are
                // current when CanSelect and CanSave are re-read. Setting null leaves
                // SelectedVariableName unchanged; the callers that clear the selection also clear
                // the name.
                SelectTagItemChanged();

                NotifyOfPropertyChange(() => SelectedTagItem);
                NotifyOfPropertyChange(() => SelectedVariableName);
                NotifyOfPropertyChange(() => CanSelect);
                NotifyOfPropertyChange(() => CanSave);
            }
        }

        /// <summary>
        /// Starts empty; Search trims spaces from it and ClearVariableTagList and
        /// ListViewMouseDoubleClick reset it to empty.
        /// </summary>
        private string searchVariableName = string.Empty;

        public string SearchVariableName
        {
            get { return searchVariableName; }
            set
            {
                if (value.Equals(searchVariableName)) return;
                searchVariableName = value;
                NotifyOfPropertyChange(() => SearchVariableName);
            }
        }

        /// <summary>
        /// Full name of the chosen leaf tag, with an [index] suffix for array elements. It is empty
        /// when the selection is not a leaf, which makes CanSelect false.
        /// </summary>
        public string SelectedVariableName
        {
            get { return selectedVariableName; }
            set
            {
                if (value.Equals(selectedVariableName)) return;
                selectedVariableName = value;
                NotifyOfPropertyChange(() => SelectedVariableName);
            }
        }

        public bool ShowComments
        {
            get { return showComments; }
            set
            {
                // An unchanged value still raises the notification but neither stores the setting
                // nor touches the tree.
                if (value.Equals(showComments))
                {
                    NotifyOfPropertyChange(() => ShowComments);
                    return;
                }

                showComments = value;
                NotifyOfPropertyChange(() => ShowComments);
                // A real change is stored for the current device first and then applied to the
                // loaded tree.
                UpdCommentStatus(showComments);
                RefreshVariableTagTreeComments(showComments);
            }
        }

        /// <summary>
        /// Set by the constructors' visibility argument without notification; IsSaveBtnVisiable is
        /// its negation.
        /// </summary>
        public bool IsSelectBtnVisiable
        {
            get { return isSelectBtnVisiable; }
            set
            {
                if (isSelectBtnVisiable == value) return;
                isSelectBtnVisiable = value;
                NotifyOfPropertyChange(() => IsSelectBtnVisiable);
            }
        }

        public bool IsSaveBtnVisiable => !IsSelectBtnVisiable;

        /// <summary>
        /// True whenever SelectedDevice is non-null, which includes the fallback to the first
        /// device of the model.
        /// </summary>
        public bool CanImport => SelectedDevice != null;

        /// <summary>
        /// Counts snapshots, not edits: selecting one item is enough to enable saving.
        /// </summary>
        public bool CanSave => clickedTagListItems.Count > 0;

        /// <summary>
        /// With no tree the lifted comparison null &gt; 0 is false, so this is false until a tree
        /// with at least one child is loaded.
        /// </summary>
        public bool TreeViewLoaded => VariableTagTreeNodes?.ChildCount > 0;

        public bool CanSelect
        {
            get
            {
                // Null and empty names both disable selection; a non-leaf selection sets the name
                // to empty and so disables it too.
                if (string.IsNullOrEmpty(SelectedVariableName))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Recomputed from VariableTagManagerV2 for the current device on every read; Import copies
        /// it into a local once at its start.
        /// </summary>
        public bool IsNewVariableTagDriver => SelectedDevice != null &&
                                              VariableTagManagerV2.Instance.IsNewVariableTagDriver(SelectedDevice.Id);


        /// <summary>
        /// Overload without a device: no preselected tag and no address filter. Only this overload
        /// sets isCleckOnse, which stops a double-click on a leaf from closing the dialog.
        /// </summary>
        public VariableTagLibViewModel([NotNull] IHmiProject hmiProject, bool visibility = false)
        {
            _hmiProject = hmiProject;
            // Writes the field directly, so no change notification is raised during construction.
            isSelectBtnVisiable = visibility;
            DeviceIsEnable = true;
            isCleckOnse = true;
        }

        /// <summary>
        /// Preselects a device and address type and, optionally, a tag given by full name and array
        /// index.
        /// </summary>
        public VariableTagLibViewModel([NotNull] IHmiProject hmiProject, Guid deviceId, AddressType addressType,
            bool visibility = false,
            string selectedTagName = null, int? selectedTagIndex = null)
        {
            _hmiProject = hmiProject;
            _deviceId = deviceId;
            isSelectBtnVisiable = visibility;
            _addressType = addressType;

            // Stored twice: the first copy is consumed while focusing, the second stays for
            // choosing among array items.
            _lastSelectedTagName = selectedTagName;
            _lastSelectedTagName1 = selectedTagName;
            _lastSelectedTagIndex = selectedTagIndex;
            DeviceIsEnable = true;
        }

        public bool IsFilterReadOnly { get; set; }
        /// <summary>
        /// Adds device availability and read-only filtering. deviceIsEnable equal to 1 disables the
        /// device and any other value leaves it enabled. isFilterReadOnly is passed to the
        /// new-driver tree load and, for one driver type, limits the list to items with AccessRight
        /// 0.
        /// </summary>
        public VariableTagLibViewModel(
            [NotNull] IHmiProject hmiProject,
            Guid deviceId,
            AddressType addressType,
            bool visibility = false,
            string selectedTagName = null,
            int? selectedTagIndex = null,
            int deviceIsEnable = 0,
            bool isFilterReadOnly = false)
        {
            DeviceIsEnable = true;
            _hmiProject = hmiProject;
            _deviceId = deviceId;
            isSelectBtnVisiable = visibility;
            _addressType = addressType;
            _lastSelectedTagName = selectedTagName;
            _lastSelectedTagName1 = selectedTagName;
            _lastSelectedTagIndex = selectedTagIndex;
            if (deviceIsEnable == 1)
            {
                DeviceIsEnable = false;
            }
            IsFilterReadOnly = isFilterReadOnly;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            DisplayName = StringParser.Parse("${res:FenviDor.HMI.DeviceTag.VariableLibrary}");

            // The empty model created here is what SelectedDevice and InitVariableTagTree read the
            // device list from, so it must exist before the view loads.
            Model = new VariableTagLibraryInfo();
        }

        /// <summary>
        /// Captures the view and loads the tree. _isViewLoaded is set only afterwards, so the
        /// SelectedDevice assignment inside InitVariableTagTree does not trigger a second reload.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            if (view is VariableTagLibView)
            {
                _currentView = view as VariableTagLibView;
            }

            InitVariableTagTree();

            _isViewLoaded = true;
        }

        /// <summary>
        /// Imports tags for the selected device through the path that matches its driver, then on
        /// success shows a message and resets the list state. The branch tests run in order and the
        /// first match wins; even on the new-driver path the driver checks come from
        /// VariableTagManager. Most driver branches copy the dialog's nodes into new
        /// VariableTagNode objects, pass them to a VariableTagManagerV2 init call with 0 as the
        /// second argument, save, and reload the tree.
        /// </summary>
        public void Import()
        {
            // SelectedDevice falls back to the first device, so this imports into that device when
            // none was chosen.
            var deviceId = SelectedDevice.Id;

            // Devices that have IoT platform variables get a Yes/No warning whose default is No;
            // any answer other than Yes returns before anything is imported.
            if (IotPlatformVariableInfoDAL.GetIotPlatformVariableByDeviceId(deviceId).Rows.Count > 0)
            {
                var result = DialogMessageService.Show(
                    ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.This.operation.may.result.in.mismatched.variable.labels.IoT.platform}"),
                    ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"),
                    MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No, false);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            //是否完成导入操作
            bool isImported = false;

            // Captured once, so the post-import step below uses the same driver kind that picked
            // the branch.
            bool isNewVariableTagDriver = IsNewVariableTagDriver;
            var maximumDisplay = FsProjectService.CurrentProject.HMIInfo.HMIConfig.MaxStructTag;

            // A positive MaxStructTag only shows a warning with the HMI configuration name and the
            // limit; the import still continues.
            if (maximumDisplay > 0)
            {
                FsMessageService.ShowWarning(string.Format(StringParser.Parse("${res:VariableTagImportWarning}"),
                    FsProjectService.CurrentProject.HMIInfo.HMIConfig.Name, maximumDisplay));
            }

            // This test runs before the new-driver test, so matching devices always use this
            // dialog. The dialog imports by itself and only reports back through
            // IsNewDataImported.
            if (VariableTagManager.Instance.IsSiemensVariableTag(deviceId))
            {
                var viewModel = new SiemensTiaProjectImportViewModel(deviceId, true);
                IoC.Get<IWindowManager>().ShowDialog(viewModel);

                if (viewModel.IsNewDataImported)
                {
                    isImported = true;
                }
            }
            else if (isNewVariableTagDriver)
            {
                if (VariableTagManager.Instance.IsPrivalixVariableTag(deviceId))
                {
                    // The dialog's parsed tree and custom types go to the init call as they are,
                    // without the node-by-node copy the other branches do.
                    var viewModel = new PrivalixImportViewModel(deviceId, false);
                    bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, null);

                    if (dialogResult.Value)
                    {
                        VariableTagManagerV2.Instance.PrivalixVariableTagInit(deviceId, 0,
                            viewModel.BackhoffVariableTagTreeNode, viewModel.CustomTypes);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show("导入失败");
                    }
                }
                else if (VariableTagManager.Instance.IsABCompactVariableTag(deviceId))
                {
                    var viewModel = new ABCompactImportViewModel(deviceId);
                    bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, null);

                    if (dialogResult.Value)
                    {
                        // Copies name, data type, string length, array dimensions, sub-tags and
                        // comment of each top-level node into a new VariableTagNode.
                        List<VariableTagNode> abCompactVariableTagTreeNode =
                            new List<VariableTagNode>();
                        foreach (var abCompact in viewModel.ABCompactVariableTagTreeNode)
                        {
                            var temp = new VariableTagNode();
                            temp.Name = abCompact.Name;
                            temp.DataType = abCompact.DataType;
                            temp.StringLength = abCompact.StringLength;
                            temp.ArrayDims = abCompact.ArrayDims;
                            temp.SubVariableTags = abCompact.SubVariableTags;
                            temp.Comment = abCompact.Comment;
                            abCompactVariableTagTreeNode.Add(temp);
                        }
                        VariableTagManagerV2.Instance.ABCompactVariableTagInit(deviceId, 0,
                            abCompactVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show("导入失败");
                    }
                }
                else if (VariableTagManager.Instance.IsSuperConVariableTag(deviceId))
                {
                    var viewModel = new SuperConImportViewModel(deviceId);
                    bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, null);

                    if (dialogResult.Value)
                    {
                        // Besides the common fields this copy carries UUID, both IP addresses,
                        // redundancy flag, index, bit offset, offset, safety flag and access
                        // right. No message is shown when the dialog is cancelled.
                        List<VariableTagNode> superConVariableTagTreeNode =
                            new List<VariableTagNode>();
                        foreach (var superCon in viewModel.SuperConVariableTagTreeNode)
                        {
                            var temp = new VariableTagNode();
                            temp.CfgUUID = superCon.CfgUUID;
                            temp.Name = superCon.Name;
                            temp.DataType = superCon.DataType;
                            temp.StringLength = superCon.StringLength;
                            temp.ArrayDims = superCon.ArrayDims;
                            temp.SubVariableTags = superCon.SubVariableTags;
                            temp.Comment = superCon.Comment;
                            temp.IPAddrA = superCon.IPAddrA;
                            temp.IPAaddrB = superCon.IPAaddrB;
                            temp.ReduFlag = superCon.ReduFlag;
                            temp.Index = superCon.Index;
                            temp.BitOffset = superCon.BitOffset;
                            temp.Offset = superCon.Offset;
                            temp.IsSafety = superCon.IsSafety;
                            temp.AccessRight = superCon.AccessRight;
                            superConVariableTagTreeNode.Add(temp);
                        }
                        VariableTagManagerV2.Instance.SuperConVariableTagInit(deviceId, 0,
                            superConVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                }
                else if (VariableTagManager.Instance.IsOmronVariableTag(deviceId))
                {
                    // A first dialog chooses between import from a file and import from content.
                    // The content route can switch to the file dialog or finish with nodes it
                    // parsed itself. All four ways end in the same node copy and init call; an
                    // ImportMethod of neither kind imports nothing.
                    var viewModel = new OmronImportMethodViewModel(deviceId);
                    IoC.Get<IWindowManager>().ShowDialog(viewModel);
                    if (viewModel.ImportMethod == ImportMethodType.File)
                    {
                        var omViewModel = new OmronTagImportViewModel(deviceId);
                        var omResult = IoC.Get<IWindowManager>().ShowDialog(omViewModel);

                        if (omResult.Value)
                        {
                            List<VariableTagNode> omronTagInfoVariableTagTreeNode =
                                new List<VariableTagNode>();
                            foreach (var omronTagInfo in omViewModel.OmronTagInfoVariableTagTreeNode)
                            {
                                VariableTagNode temp = new VariableTagNode();
                                temp.Name = omronTagInfo.Name;
                                temp.DataType = omronTagInfo.DataType;
                                temp.StringLength = omronTagInfo.StringLength;
                                temp.ArrayDims = omronTagInfo.ArrayDims;
                                temp.SubVariableTags = omronTagInfo.SubVariableTags;
                                temp.Comment = omronTagInfo.Comment;
                                omronTagInfoVariableTagTreeNode.Add(temp);
                            }

                            VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                                omronTagInfoVariableTagTreeNode);
                            VariableTagManagerV2.Instance.SaveVariableChanges();
                            isImported = true;
                            RefreshVariableTagTree();
                        }
                    }
                    else if (viewModel.ImportMethod == ImportMethodType.Context)
                    {
                        var omViewModel = new OmronContentImportViewModel(deviceId);
                        var omResult = IoC.Get<IWindowManager>().ShowDialog(omViewModel);

                        // When the content dialog ends with FileOpen, the file import dialog is
                        // shown next and its nodes are used.
                        if (omViewModel.ImportResType == ContentImportResType.FileOpen)
                        {
                            var omFileViewModel = new OmronTagImportViewModel(deviceId);
                            var omFileResult = IoC.Get<IWindowManager>().ShowDialog(omFileViewModel);

                            if (omFileResult.Value)
                            {
                                List<VariableTagNode> omronTagInfoVariableTagTreeNode =
                                    new List<VariableTagNode>();
                                foreach (var omronTagInfo in omFileViewModel.OmronTagInfoVariableTagTreeNode)
                                {
                                    VariableTagNode temp = new VariableTagNode();
                                    temp.Name = omronTagInfo.Name;
                                    temp.DataType = omronTagInfo.DataType;
                                    temp.StringLength = omronTagInfo.StringLength;
                                    temp.ArrayDims = omronTagInfo.ArrayDims;
                                    temp.SubVariableTags = omronTagInfo.SubVariableTags;
                                    temp.Comment = omronTagInfo.Comment;
                                    omronTagInfoVariableTagTreeNode.Add(temp);
                                }

                                VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                                    omronTagInfoVariableTagTreeNode);
                                VariableTagManagerV2.Instance.SaveVariableChanges();
                                isImported = true;
                                RefreshVariableTagTree();
                            }
                        }
                        else if (omViewModel.ImportResType == ContentImportResType.Ok)
                        {
                            // After Ok, FinishImportVm decides the route: FileOpen shows the file
                            // dialog, Import takes the nodes FinishImportVm already holds.
                            if (omViewModel.FinishImportVm.FinishResType == FinishResType.FileOpen)
                            {
                                var omFileViewModel = new OmronTagImportViewModel(deviceId);
                                var omresult = IoC.Get<IWindowManager>()
                                    .ShowDialog(omFileViewModel);

                                if (omresult.Value)
                                {
                                    {
                                        List<VariableTagNode> omronTagInfoVariableTagTreeNode =
                                            new List<VariableTagNode>();
                                        foreach (var omronTagInfo in omFileViewModel
                                                     .OmronTagInfoVariableTagTreeNode)
                                        {
                                            VariableTagNode temp = new VariableTagNode();
                                            temp.Name = omronTagInfo.Name;
                                            temp.DataType = omronTagInfo.DataType;
                                            temp.StringLength = omronTagInfo.StringLength;
                                            temp.ArrayDims = omronTagInfo.ArrayDims;
                                            temp.SubVariableTags = omronTagInfo.SubVariableTags;
                                            temp.Comment = omronTagInfo.Comment;
                                            omronTagInfoVariableTagTreeNode.Add(temp);
                                        }

                                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                                            omronTagInfoVariableTagTreeNode);
                                        VariableTagManagerV2.Instance.SaveVariableChanges();
                                        isImported = true;
                                        RefreshVariableTagTree();
                                    }
                                }
                            }
                            else if (omViewModel.FinishImportVm.FinishResType == FinishResType.Import)
                            {
                                // Nodes come from the finish step itself, so no further dialog is
                                // shown on this route.
                                List<VariableTagNode> omronTagInfoVariableTagTreeNode = new List<VariableTagNode>();
                                foreach (var omronTagInfo in omViewModel.FinishImportVm.OmronTagInfoVariableTagTreeNode)
                                {
                                    VariableTagNode temp = new VariableTagNode();
                                    temp.Name = omronTagInfo.Name;
                                    temp.DataType = omronTagInfo.DataType;
                                    temp.StringLength = omronTagInfo.StringLength;
                                    temp.ArrayDims = omronTagInfo.ArrayDims;
                                    temp.SubVariableTags = omronTagInfo.SubVariableTags;
                                    temp.Comment = omronTagInfo.Comment;
                                    omronTagInfoVariableTagTreeNode.Add(temp);
                                }

                                VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                                    omronTagInfoVariableTagTreeNode);
                                VariableTagManagerV2.Instance.SaveVariableChanges();
                                isImported = true;
                                RefreshVariableTagTree();
                            }
                        }
                    }
                }
                else if (VariableTagManager.Instance.IsKEYENCEVariableKV8000Tag(deviceId))
                {
                    // Same field copy and init call as the file-based branches above, fed from
                    // this model's own import dialog.
                    var kvViewModel = new KEYENCEImportViewModel(deviceId);
                    var omResult = IoC.Get<IWindowManager>().ShowDialog(kvViewModel);

                    if (omResult == true)
                    {
                        List<VariableTagNode> omronTagInfoVariableTagTreeNode =
                            new List<VariableTagNode>();
                        foreach (var omronTagInfo in kvViewModel.OmronTagInfoVariableTagTreeNode)
                        {
                            VariableTagNode temp = new VariableTagNode();
                            temp.Name = omronTagInfo.Name;
                            temp.DataType = omronTagInfo.DataType;
                            temp.StringLength = omronTagInfo.StringLength;
                            temp.ArrayDims = omronTagInfo.ArrayDims;
                            temp.SubVariableTags = omronTagInfo.SubVariableTags;
                            temp.Comment = omronTagInfo.Comment;
                            omronTagInfoVariableTagTreeNode.Add(temp);
                        }

                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                            omronTagInfoVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        RefreshVariableTagTree();
                    }
                }
                else if (VariableTagManager.Instance.IsKEYENCEVariableKVX520Tag(deviceId))
                {
                    // Same copy and init call again, from the dialog for the second model of this
                    // driver family.
                    var kvViewModel = new KEYENCEImportViewKvX520Model(deviceId);
                    var omResult = IoC.Get<IWindowManager>().ShowDialog(kvViewModel);

                    if (omResult == true)
                    {
                        List<VariableTagNode> omronTagInfoVariableTagTreeNode =
                            new List<VariableTagNode>();
                        foreach (var omronTagInfo in kvViewModel.OmronTagInfoVariableTagTreeNode)
                        {
                            VariableTagNode temp = new VariableTagNode();
                            temp.Name = omronTagInfo.Name;
                            temp.DataType = omronTagInfo.DataType;
                            temp.StringLength = omronTagInfo.StringLength;
                            temp.ArrayDims = omronTagInfo.ArrayDims;
                            temp.SubVariableTags = omronTagInfo.SubVariableTags;
                            temp.Comment = omronTagInfo.Comment;
                            omronTagInfoVariableTagTreeNode.Add(temp);
                        }

                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                            omronTagInfoVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        RefreshVariableTagTree();
                    }
                }
                else if (OPCUATagManager.Instance.IsOpcUaClientDevice(deviceId, 0))
                {
                    // OPC UA client devices import from a chosen file with no tag dialog. The
                    // default filter offers .xls, and the extension test below chooses between the
                    // spreadsheet and XML manager calls.
                    OpenFileDialog openFileDialog = FileBrowseHelper.OpenFileDialog("*.xls", "Excel files|*.xls|XML files|*.xml");
                    bool? dialogResult = openFileDialog.ShowDialog();

                    // A cancelled dialog, an empty name or a file that no longer exists ends this
                    // branch with nothing imported.
                    if (dialogResult == true && !string.IsNullOrEmpty(openFileDialog.FileName) && System.IO.File.Exists(openFileDialog.FileName))
                    {
                        FileName fileName = new FileName(openFileDialog.FileName);

                        try
                        {
                            // Extensions are compared without regard to case or culture, so ".XLS"
                            // and ".Xml" match as well.
                            if (".xls".Equals(fileName.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                OPCUATagManager.Instance.ImportOPCUATagDataFromExcel(deviceId, fileName, true);
                            }
                            else if (".xml".Equals(fileName.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The XML call receives the path in double quotes after a leading
                                // "1 " rather than as a plain path.
                                OPCUATagManager.Instance.ImportOPCUATagDataFromXML(deviceId, "1 \"" + (string)fileName + "\"", true);
                            }
                            isImported = true;
                            RefreshVariableTagTree();
                        }
                        catch (FormatException)
                        {
                            MessageService.ShowError(ICSharpCode.Core.StringParser.Parse("${res:VariableTagImport_InvalidFileFormat}"));
                            isImported = false;
                        }
                        catch (IOException)
                        {
                            MessageService.ShowError(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.ImportFileIOException}"));
                            isImported = false;
                        }
                        catch (Exception ex)
                        {
                            MessageService.ShowError(ex.Message);
                            isImported = false;
                        }
                    }
                }
                else if (VariableTagManager.Instance.IsInovanceCodesysTag(deviceId))
                {
                    // Before the CodeSys branch: the Inovance CodeSys driver is one of the CodeSys ids.
                    var viewModel = new InovanceCodesysImportViewModel(deviceId, ((PLCConfig)SelectedDevice.GetConfiguration()).ID, true);
                    // Passes the ID of the selected device's configuration, which is cast to
                    // PLCConfig, together with the device id.
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);

                    if (dialogResult == true)
                    {
                        VariableTagManagerV2.Instance.InovanceCodesysTagInit(viewModel.DataVariableTagNode, deviceId, 0);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        // Cancelling shows the failure message and returns at once, so the success
                        // handling at the end of Import is skipped.
                        MessageBox.Show(StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}"));
                        return;
                    }
                }
                else if (VariableTagManager.Instance.IsCodeSysVariableTag(deviceId))
                {
                    var viewModel = new CodeSysTagImportViewModel(deviceId);
                    bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, null);

                    if (dialogResult.Value)
                    {

                        // Unlike the other branches this builds a single root from the dialog's
                        // application node and nests the copied compact nodes under it as
                        // SubVariableTags, so the init call receives a one-element list.
                        List<VariableTagNode> codeSysVariableTagTreeNode = new List<VariableTagNode>();
                        VariableTagNode temp = new VariableTagNode();
                        temp.Name = viewModel.CodeSysApplicationVariableTagTreeNode.Name;
                        temp.DataType = viewModel.CodeSysApplicationVariableTagTreeNode.DataType;
                        temp.StringLength = viewModel.CodeSysApplicationVariableTagTreeNode.StringLength;
                        temp.ArrayDims = viewModel.CodeSysApplicationVariableTagTreeNode.ArrayDims;
                        temp.Comment = viewModel.CodeSysApplicationVariableTagTreeNode.Comment;
                        temp.SubVariableTags = new List<VariableTagNode>();
                        foreach (var subVariableTag in viewModel.CodeSysCompactVariableTagTreeNode)
                        {
                            VariableTagNode child = new VariableTagNode();
                            child.Name = subVariableTag.Name;
                            child.DataType = subVariableTag.DataType;
                            child.StringLength = subVariableTag.StringLength;
                            child.ArrayDims = subVariableTag.ArrayDims;
                            child.SubVariableTags = subVariableTag.SubVariableTags;
                            child.Comment = subVariableTag.Comment;
                            temp.SubVariableTags.Add(child);
                        }
                        codeSysVariableTagTreeNode.Add(temp);
                        VariableTagManagerV2.Instance.CodeSysCompactVariableTagInit(deviceId, 0,
                            codeSysVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show("导入失败");
                    }
                }
                else if (VariableTagManager.Instance.IsIconCipTag(deviceId))
                {
                    var viewModel = new IconCipImportViewModel(deviceId);
                    var dialogResult=IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);

                    if (dialogResult != null && (bool)dialogResult)
                    {
                        List<VariableTagNode> tagVariableTagTreeNode =
                            new List<VariableTagNode>();
                        foreach (var importTag in viewModel.IconCipCompactInfos)
                        {
                            VariableTagNode temp = new VariableTagNode();
                            temp.Name = importTag.Name;
                            temp.DataType = importTag.DataType;
                            temp.StringLength = importTag.StringLength;
                            temp.ArrayDims = importTag.ArrayDims;
                            temp.SubVariableTags = importTag.SubVariableTags;
                            temp.Comment = importTag.Comment;
                            // Every node from this dialog is flagged as safety before it goes to
                            // the same init call the file-based branches use.
                            temp.IsSafety = true;
                            tagVariableTagTreeNode.Add(temp);
                        }
                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0,
                            tagVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        // Cancelling returns without the success handling, after a resource-based
                        // failure message.
                        MessageBox.Show(StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}"));
                        return;
                    }
                }
                else if (VariableTagManager.Instance.IsINVTVariableTag(deviceId))
                {
                    var viewModel = new INVTTagImportViewModel(deviceId);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);

                    if (dialogResult == true)
                    {
                        // Copied with the common fields and handed to the same init call as the
                        // branch that builds an application root, but as a flat list of top-level
                        // nodes.
                        var tagVariableTagTreeNode = viewModel.INVTCompactVariableTagTreeNode.Select(importTag => new VariableTagNode
                        {
                            Name = importTag.Name,
                            DataType = importTag.DataType,
                            StringLength = importTag.StringLength,
                            ArrayDims = importTag.ArrayDims,
                            SubVariableTags = importTag.SubVariableTags,
                            Comment = importTag.Comment,
                        }).ToList();
                        VariableTagManagerV2.Instance.CodeSysCompactVariableTagInit(deviceId, 0, tagVariableTagTreeNode);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        isImported = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show(StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}"));
                        return;
                    }
                }
                else
                {
                    // Fallback for other new drivers: the manager fills the node passed in and
                    // reports success, and that node becomes the tree directly instead of through
                    // RefreshVariableTagTree.
                    VariableTagTreeNode variableTableNodeTressWithId = new VariableTagTreeNode();
                    if (VariableTagManagerV2.Instance.Import(deviceId, 0, variableTableNodeTressWithId))
                    {
                        if (variableTableNodeTressWithId != null)
                        {
                            isImported = true;
                            VariableTagTreeNodes = variableTableNodeTressWithId;
                        }
                    }
                }
            }
            else if (VariableTagManager.Instance.Import(deviceId,true))
            {
                isImported = true;
            }

            // The success block runs only when some branch set isImported, and shows one common
            // success message for all drivers.
            if (isImported)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:VariableTagImportSuccess}"),
                    StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));

                // The old-manager path has not refreshed its tree yet, so it is reloaded here with
                // isLoadAll false. New-driver branches already refreshed, and instead the stored
                // tag comments of the device are deleted from both the DAL and the manager.
                if (!isNewVariableTagDriver)
                {
                    VariableTagTreeNodes =
                        VariableTagManager.Instance.LoadVariableTagTreeNodes(SelectedDevice.Id, _addressType, false);
                }
                else
                {
                    //同步变量后。清空标签注释
                    VariableTagV2DAL.DeleteCommentsByDeviceId(SelectedDevice.Id.ToString());
                    VariableTagManagerV2.Instance.DeleteVariableTagComments(SelectedDevice.Id);
                }
                // Clearing the list, selection and snapshots discards any comment edits that were
                // not saved before the import.
                TagListItems = null;
                SelectedTagItem = null;
                clickedTagListItems.Clear();

                NotifyOfPropertyChange(() => TreeViewLoaded);
            }
        }

        /// <summary>
        /// Replaces the list with the manager's matches for the search text under the selected
        /// device and address type. Selection, snapshots and the tree's selected state are cleared
        /// first, so unsaved comment edits are dropped. Trim(' ') removes only spaces: "  Pump1 "
        /// becomes "Pump1", while tabs stay.
        /// </summary>
        public void Search()
        {
            SelectedVariableName = "";
            SelectedTagItem = null;
            clickedTagListItems.Clear();
            SearchVariableName = SearchVariableName?.Trim(' ');
            VariableTagTreeNodes?.ClearSelectedStatus();

            TagListItems = IsNewVariableTagDriver
                ? VariableTagManagerV2.Instance.GetVariableTagListByTagName(SearchVariableName, SelectedDevice?.Id,
                    _addressType)
                : VariableTagManager.Instance.GetVariableTagListByTagName(SearchVariableName, SelectedDevice?.Id,
                    _addressType);

            // The TagListItems setter skips notification when the same list instance is assigned
            // again; this call notifies in that case too.
            NotifyOfPropertyChange(() => TagListItems);
        }

        public void OK()
        {
            TryClose(true);
        }

        /// <summary>
        /// Writes comments for the snapshot items. Each snapshot takes the current Comments of the
        /// list item with the same Id, and snapshots whose Id is not in TagListItems are dropped:
        /// snapshots for ids 3 and 7 with only id 3 listed save one comment. The tree root is
        /// passed along with the items, and the tree's comment display is refreshed afterwards even
        /// when nothing was selected.
        /// </summary>
        public void Save()
        {
            try
            {
                if (clickedTagListItems.Count > 0)
                {
                    List<VariableTagListItem> updateTagListItems = new List<VariableTagListItem>();
                    foreach (var item in clickedTagListItems)
                    {
                        var temp = TagListItems.FirstOrDefault(x => x.Id == item.Id);
                        if (temp != null)
                        {
                            item.Comments = temp.Comments;
                            updateTagListItems.Add(item);
                        }
                    }

                    if (updateTagListItems.Count > 0)
                    {
                        // The save runs inside a wait dialog that is closed by the using block
                        // when the manager call returns or throws.
                        using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
                        {
                            monitor.Progress = double.NaN;
                            if (IsNewVariableTagDriver)
                            {
                                VariableTagManagerV2.Instance.SaveVariableTagComments(SelectedDevice.Id,
                                    updateTagListItems, VariableTagTreeNodes);
                            }
                            else
                            {
                                VariableTagManager.Instance.SaveVariableTagComments(updateTagListItems,
                                    VariableTagTreeNodes);
                            }
                        }
                    }

                    // The snapshots are cleared and the success message is shown whenever there
                    // were snapshots, even if none of them matched the list.
                    clickedTagListItems.Clear();
                    NotifyOfPropertyChange(() => CanSave);
                    MessageService.ShowMessage(StringParser.Parse("${res:SaveSuccessful}"),
                        StringParser.Parse("${res:FenviDor.HMI.DeviceTag.VariableLibrary}"));
                }

                RefreshVariableTagTreeComments(showComments);
            }
            catch (Exception ex)
            {
                LoggingService.Error("Save Variable Tag Details Exception: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }

        public void Cancel()
        {
            TryClose(false);
        }

        /// <summary>
        /// TagId of the tree node whose children the list shows. It avoids reloading the list for
        /// the same node and is reset when the selection is not a tree node, so the next selection
        /// always reloads.
        /// </summary>
        private string selectedNodeId;

        /// <summary>
        /// For new drivers every selection event expands a node that has children and reloads the
        /// list, passing the node itself, when its TagId differs from the last one. For old drivers
        /// only events where the node is selected and new reload the list, by TagId, after
        /// expanding the node.
        /// </summary>
        public void TreeViewSelectedItemChanged(object sender)
        {
            if (sender is VariableTagTreeNode selectedItem)
            {
                if (IsNewVariableTagDriver)
                {
                    if (selectedItem.ChildCount > 0)
                    {
                        selectedItem.Expand();
                    }

                    if (selectedNodeId != selectedItem.TagId)
                    {
                        RefreshVariableTagListView(null, selectedItem);
                    }

                    selectedNodeId = selectedItem.TagId;
                }
                else
                {
                    if (selectedItem.IsSelected && selectedItem.TagId != selectedNodeId)
                    {
                        selectedNodeId = selectedItem.TagId;

                        selectedItem.Expand();
                        RefreshVariableTagListView(selectedItem.TagId);
                    }
                }
            }
            else
            {
                selectedNodeId = null;
            }
        }

        /// <summary>
        /// Re-runs SelectTagItemChanged for the current selection. An item that stayed selected
        /// through a save gets no new setter call, so editing it records a snapshot only through
        /// this path; CanSave is then re-read.
        /// </summary>
        public void TextChangeForce(VariableTagListItem tagListItem)
        {
            SelectTagItemChanged();
            NotifyOfPropertyChange(() => CanSave);
        }


        /// <summary>
        /// A non-leaf item clears the search text, focuses the tree and navigates to that node. A
        /// leaf item closes the dialog with true when a name is selected and isCleckOnse is false,
        /// which holds for the second and third constructors.
        /// </summary>
        public void ListViewMouseDoubleClick(object sender)
        {
            if (sender is VariableTagListItem item)
            {
                if (item.IsLeafNode == false)
                {
                    SearchVariableName = "";
                    _currentView.TagTreeView.Focus();
                    FocusOnTagTreeNodeByFullName(item.FullName);
                }
                else
                {
                    if (CanSelect && !isCleckOnse)
                    {
                        OK();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a snapshot the first time an Id is selected; its Comments are overwritten from the
        /// list at save time. Then sets SelectedVariableName: a leaf gives its FullName, with the
        /// index appended for arrays, so FullName "Axis" with Index 4 gives "Axis[4]"; a non-leaf
        /// gives an empty name.
        /// </summary>
        private void SelectTagItemChanged()
        {
            if (SelectedTagItem != null)
            {
                if (clickedTagListItems.FirstOrDefault(x => x.Id == SelectedTagItem.Id) == null)
                {
                    clickedTagListItems.Add(new VariableTagListItem()
                        { Id = SelectedTagItem.Id, FullName = SelectedTagItem.FullName, Comments = SelectedTagItem.Comments });
                }

                if (SelectedTagItem?.IsLeafNode == true)
                {
                    SelectedVariableName = selectedTagItem.FullName;
                    if (SelectedTagItem.IsArray)
                    {
                        SelectedVariableName += $"[{SelectedTagItem.Index}]";
                    }
                }
                else
                {
                    SelectedVariableName = "";
                }
            }
        }

        /// <summary>
        /// When a device id was given, the matching device is selected; if none matches, null is
        /// assigned and SelectedDevice falls back to the first device. The tree loads only when a
        /// device results from either way.
        /// </summary>
        private void InitVariableTagTree()
        {
            if (!_deviceId.Equals(Guid.Empty))
            {
                SelectedDevice = Model.Devices.FirstOrDefault(t => t.Id == _deviceId);
            }
            if (SelectedDevice != null)
            {
                RefreshVariableTagTree();
            }
        }

        /// <summary>
        /// Clears tree and list, reloads from the manager matching the driver kind, restores the
        /// stored comment flag and, while a tag name is pending, schedules focusing on it. Only the
        /// new-driver load receives IsFilterReadOnly.
        /// </summary>
        private void RefreshVariableTagTree()
        {
            try
            {
                VariableTagTreeNodes = null;
                ClearVariableTagList();

                if (SelectedDevice != null)
                {
                    // isLoadAll is true only while a preselected tag name is still pending.
                    var isLoadAll = string.IsNullOrEmpty(_lastSelectedTagName) == false;
                    if (IsNewVariableTagDriver)
                    {
                        VariableTagTreeNodes = VariableTagManagerV2.Instance.LoadVariableTagTreeNodes(
                            SelectedDevice.Id, _addressType, isLoadAll, IsFilterReadOnly);
                    }
                    else
                    {
                        VariableTagTreeNodes = VariableTagManager.Instance.LoadVariableTagTreeNodes(
                            SelectedDevice.Id, _addressType, isLoadAll);
                    }

                    // Goes through the ShowComments setter: if the stored flag differs from the
                    // current field it is written back and applied to the new tree, otherwise only
                    // a notification is raised.
                    ShowComments = ShowCommentStatus();

                    if (string.IsNullOrEmpty(_lastSelectedTagName) == false)
                    {
                        // The focus step is delayed by 500 ms so the view can build the tree items
                        // first. The callback hands the work to the UI thread. The
                        // name is cleared only when an index is pending, because otherwise the
                        // list refresh clears it.
                        timer = new System.Threading.Timer((object x) =>
                        {
                            Execute.OnUIThread(() =>
                            {
                                // Skips when the name was cleared before the callback ran, for
                                // example by a list refresh that already consumed it.
                                if (string.IsNullOrEmpty(_lastSelectedTagName))
                                {
                                    return;
                                }
                                FocusOnTagTreeNodeByFullName(_lastSelectedTagName);
                                if (_lastSelectedTagIndex.HasValue)
                                {
                                    _lastSelectedTagName = null;
                                }
                            });
                        }, null, 500, 0);
                    }
                }

                // Raised on every path, including when no device is selected, so TreeViewLoaded is
                // re-read after the tree was set to null.
                NotifyOfPropertyChange(() => TreeViewLoaded);
            }
            catch (Exception ex)
            {
                // Load errors are logged and shown as a message instead of reaching the caller.
                LoggingService.Error("Refresh Tag List Exception: " + ex);

                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Applies the comment flag to the loaded tree; does nothing when the tree is null or has
        /// no children.
        /// </summary>
        private void RefreshVariableTagTreeComments(bool showComments)
        {
            try
            {
                if (VariableTagTreeNodes?.ChildCount > 0)
                {
                    VariableTagTreeNodes.ShowComments(showComments);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Refresh Tag Tree Comments Exception: " + ex);

                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Fills the list for a tree node: new drivers look up children by the node, old drivers by
        /// tagId, device and address type. Then at most one pending preselection is consumed, an
        /// index before a name, and the list is scrolled.
        /// </summary>
        private void RefreshVariableTagListView(string tagId, VariableTagTreeNode selectedNode = null)
        {
            ClearVariableTagList();

            TagListItems = IsNewVariableTagDriver
                ? VariableTagManagerV2.Instance.GetVariableTagListByParentId(selectedNode)
                : VariableTagManager.Instance.GetVariableTagListByParentId(tagId, SelectedDevice?.Id, _addressType);

            if (_lastSelectedTagIndex.HasValue)
            {
                // Candidates are array leaves with the pending index. One candidate is selected;
                // several are narrowed by the kept name copy, so leaves "A" and "B" at index 2
                // with kept name "B" select B; no candidate leaves the selection null.
                var temps = TagListItems.Where(x => x.IsArray && x.Index == _lastSelectedTagIndex.Value && x.IsLeafNode).ToList();
                if (temps.Count == 1)
                {
                    SelectedTagItem = temps[0];
                }
                else if (temps.Count > 1)
                {
                    SelectedTagItem = temps.FirstOrDefault(x => x.FullName == _lastSelectedTagName1);
                }

                _currentView.TagDetailList.Focus();
                // Cleared after one use so later node selections do not select again.
                _lastSelectedTagIndex = null;
            }
            else if (!string.IsNullOrEmpty(_lastSelectedTagName))
            {
                // Only a non-array leaf whose FullName equals the pending name is selected; Find
                // returns null when none matches.
                SelectedTagItem = TagListItems.Find(x => !x.IsArray && x.FullName == _lastSelectedTagName && x.IsLeafNode);
                _currentView.TagDetailList.Focus();
                _lastSelectedTagName = null;
            }

            // Scrolls to the selection, or to the first item when nothing is selected; skipped for
            // an empty or null list.
            if (TagListItems?.Count > 0)
            {
                _currentView.TagDetailList.ScrollIntoView(SelectedTagItem == null ? TagListItems[0] : SelectedTagItem);
            }

            // For one driver type with read-only filtering on, only items with AccessRight 0
            // remain. This filter runs after the selection and scrolling above.
            if (VariableTagManager.Instance.IsSuperConVariableTag(SelectedDevice.Id) &&
                IsFilterReadOnly == true)
            {
                TagListItems = TagListItems.Where(x => x.AccessRight == 0).ToList();
            }
        }

        /// <summary>
        /// Walks the tree along a dotted full name and selects the deepest node reached. Segments
        /// ending in ']' are split at their first '[', so "Motor.Speed[3]" gives Motor, Speed and
        /// [3]. The walk starts at the root's first child and, for each segment, moves to the child
        /// whose TagName equals it; when no child matches, that segment is skipped and the current
        /// node stays.
        /// </summary>
        private void FocusOnTagTreeNodeByFullName(string fullName)
        {
            if (fullName.StartsWith("."))
            {
                // A leading dot would otherwise yield an empty first segment; the marker keeps it
                // attached to the first name until the Replace below puts the dot back.
                fullName = VariableTagUtil.TempPrefixDot + fullName.TrimStart('.');
            }

            var fullNames = fullName.Split('.');
            if (fullNames.Length > 0)
            {
                if (VariableTagTreeNodes?.ChildCount > 0)
                {
                    if (VariableTagTreeNodes.Children[0] is VariableTagTreeNode temp)
                    {
                        List<string> treeTagNames = new List<string>();
                        foreach (var originName in fullNames)
                        {
                            // Turns the marker back into a dot, so the first segment is matched
                            // with its leading dot.
                            var name = originName.Replace(VariableTagUtil.TempPrefixDot, ".");
                            if (name.EndsWith("]"))
                            {
                                int leftSquareBraclePos = name.IndexOf("[");
                                // Uses the first '[', so a segment "a[1][2]" yields "a" and
                                // "[1][2]".
                                string baseName = name.Substring(0, leftSquareBraclePos);
                                string indexPart = name.Substring(leftSquareBraclePos);

                                treeTagNames.Add(baseName);
                                treeTagNames.Add(indexPart);
                            }
                            else
                            {
                                treeTagNames.Add(name);
                            }
                        }

                        var currentNode = temp;
                        for (int partIndex = 0; partIndex < treeTagNames.Count; partIndex++)
                        {
                            var treeTagName = treeTagNames[partIndex];
                            // Each node on the path is expanded before its children are scanned,
                            // so the path is open in the tree when the final node is selected.
                            currentNode.Expand();
                            foreach (var child in currentNode.Children)
                            {
                                if (child is VariableTagTreeNode node)
                                {
                                    if (node.TagName == treeTagName)
                                    {
                                        currentNode = node;
                                        break;
                                    }

                                    // This also accepts a child named as the segment plus the next
                                    // array part, for example "Arr" with "[2]" matching a node
                                    // named "Arr[2]"; the index part is then skipped.
                                    if (node.TagName.EndsWith("]") && partIndex + 1 < treeTagNames.Count && node.TagName == treeTagName + treeTagNames[partIndex + 1])
                                    {
                                        currentNode = node;
                                        partIndex++;
                                        break;
                                    }
                                }
                            }
                        }

                        // Selects the last node matched, which is the starting child when no
                        // segment matched at all.
                        currentNode.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Resets search text, chosen name, list, selection and snapshots. It runs before every
        /// tree and list reload, so unsaved comment edits are dropped there.
        /// </summary>
        private void ClearVariableTagList()
        {
            SearchVariableName = "";
            SelectedVariableName = "";
            TagListItems = null;
            SelectedTagItem = null;
            clickedTagListItems.Clear();
        }

        /// <summary>
        /// Reads the per-device flag from system settings under "TagShowComment" followed by the
        /// device id; when missing it stores "False" and returns false. Convert.ToBoolean accepts
        /// "True" and "False" in any case and throws FormatException for other text, which the
        /// catch in RefreshVariableTagTree reports.
        /// </summary>
        private bool ShowCommentStatus()
        {
            string showComment = string.Empty;

            showComment = SystemSettingDAL.GetSystemSettingByKey($"TagShowComment{SelectedDevice.Id}");

            if (string.IsNullOrEmpty(showComment))
            {
                showComment = false.ToString();

                SystemSettingDAL.InsertSystemSetting($"TagShowComment{SelectedDevice.Id}", showComment);
            }

            return Convert.ToBoolean(showComment);
        }

        /// <summary>
        /// Persists the flag for the selected device under the same key ShowCommentStatus reads; it
        /// runs only when ShowComments actually changes.
        /// </summary>
        private void UpdCommentStatus(bool status)
        {
            SystemSettingDAL.UpdateSystemSetting($"TagShowComment{SelectedDevice.Id}", status.ToString());
        }
    }
}
