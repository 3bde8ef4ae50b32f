/*
 * Shows a device's variable tags as a tree plus a detail list. The user can edit and save tag
 * comments, pick a leaf variable name to return, and import tag definitions through
 * device-specific dialogs or files. OnInitialize creates the Model, and OnViewLoaded keeps the
 * view and builds the first tree; only after that do device changes reload the tree. Every load,
 * search, save and import goes either to VariableTagManagerV2 or to VariableTagManager, depending
 * on IsNewVariableTagDriver for the selected device. Touched items wait as snapshots in
 * clickedTagListItems until Save copies their current comments back, and the show-comments flag is
 * persisted per device through SystemSettingDAL.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag.ABCompactImport;
using FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport;
using FenviDor.Hmi.DeviceTag.CodeSysTagImport;
using FenviDor.Hmi.DeviceTag.IconCipImport;
using FenviDor.Hmi.DeviceTag.IconCipImport.IconCipHelp;
using FenviDor.Hmi.DeviceTag.KEYENCEImport;
using FenviDor.Hmi.DeviceTag.KEYENCEImport.KEYENCETagHelper;
using FenviDor.Hmi.DeviceTag.OmronTagImport;
using FenviDor.Hmi.DeviceTag.OmronTagImport.OmronTagHelper;
using FenviDor.Hmi.DeviceTag.SiemensTagImport;
using FenviDor.Hmi.DeviceTag.SuperConImport;
using FenviDor.Hmi.DeviceTag.SuperConImport.SuperConHelp;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Linq;
using Caliburn.Micro;
using IWindowManager = Caliburn.Micro.IWindowManager;
using MessageBox = System.Windows.MessageBox;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = ICSharpCode.Core.MessageService;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using FileName = ICSharpCode.Core.FileName;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// IOT变量库界面
    /// </summary>
    public class IotPlatformVariableTagLibViewModel : ConductorWithModel<object, VariableTagLibraryInfo>, IModelHost
    {
        #region 绑定数据

        /// <summary>
        /// IModelHost sees the same Model instance, typed as object; it is null until OnInitialize
        /// assigns it.
        /// </summary>
        object IModelHost.Model => Model;

        /// <summary>
        /// Project handle supplied by both constructors and kept for the lifetime of the dialog.
        /// </summary>
        private readonly IHmiProject _hmiProject;


        /// <summary>
        /// Device to preselect; it stays Guid.Empty with the project-only constructor, which
        /// InitVariableTagTree treats as no preselection.
        /// </summary>
        private readonly Guid _deviceId;
        /// <summary>
        /// Address filter forwarded unchanged to every tree load, list load and search on either
        /// tag manager.
        /// </summary>
        private readonly AddressType? _addressType;

        /// <summary>
        /// 选择的设备
        /// </summary>
        private IDevice selectedDevice;
        /// <summary>
        /// Reading falls back to the first device of Model.Devices while nothing has been chosen,
        /// so bindings and CanImport see a device as soon as the Model has one; the result is null
        /// when that list is empty.
        /// </summary>
        public IDevice SelectedDevice
        {
            get
            {
                if (selectedDevice == null)
                {
                    return Model.Devices.FirstOrDefault();
                }
                else
                {
                    return selectedDevice;
                }
            }
            set
            {
                // Reassigning the same device is a no-op, so the tree is not reloaded needlessly.
                if (selectedDevice != value)
                {
                    selectedDevice = value;
                    NotifyOfPropertyChange(() => SelectedDevice);
                    // Before the view is loaded, InitVariableTagTree performs the first load
                    // itself, so this guard keeps a preselection made there from loading the tree
                    // a second time.
                    if (_isViewLoaded)
                    {
                        // The backing field is reset without the setter, so nothing is written for
                        // the new device; RefreshVariableTagTree then assigns the stored value
                        // through ShowComments, and a stored true differs from this false, which
                        // makes the setter apply comments to the freshly loaded tree.
                        showComments = false;
                        RefreshVariableTagTree();
                    }
                }
            }
        }

        /// <summary>
        /// 设备是否过滤
        /// </summary>
        public bool _deviceIsEnable { get; set; }
        /// <summary>
        /// Wraps the public auto-property _deviceIsEnable with change notification; both
        /// constructors start it at true.
        /// </summary>
        public bool DeviceIsEnable
        {
            get { return _deviceIsEnable; }
            set { _deviceIsEnable = value; NotifyOfPropertyChange(() => DeviceIsEnable); }
        }

        /// <summary>
        /// 标签树节点
        /// </summary>
        private VariableTagTreeNode variableTagTreeNodes;
        /// <summary>
        /// Root of the loaded tree, or null after a reset or when no device is selected. The setter
        /// notifies only this property, so code that replaces the root raises TreeViewLoaded
        /// itself.
        /// </summary>
        public VariableTagTreeNode VariableTagTreeNodes
        {
            // 此为根节点
            get { return variableTagTreeNodes; }
            set
            {
                if (value != variableTagTreeNodes)
                {
                    variableTagTreeNodes = value;
                    NotifyOfPropertyChange(() => VariableTagTreeNodes);
                }
            }
        }

        /// <summary>
        /// 标签列表
        /// </summary>
        private List<VariableTagListItem> tagListItems;
        /// <summary>
        /// Items shown in the detail list; the whole list is replaced on each tree selection,
        /// search or reset rather than edited in place, and Save reads the edited comments from it
        /// by Id.
        /// </summary>
        public List<VariableTagListItem> TagListItems
        {
            get { return tagListItems; }
            set
            {
                if (tagListItems != value)
                {
                    tagListItems = value;
                    NotifyOfPropertyChange(() => TagListItems);
                }
            }
        }

        /// <summary>
        /// Snapshots (Id, FullName, Comments) of items selected since the last load, search, save
        /// or import, at most one per Id; a non-empty list enables Save.
        /// </summary>
        private List<VariableTagListItem> clickedTagListItems = new List<VariableTagListItem>();

        private VariableTagListItem selectedTagItem;
        /// <summary>
        /// SelectTagItemChanged runs before the notifications so that SelectedVariableName,
        /// CanSelect and CanSave are already recomputed when the bindings read them.
        /// </summary>
        public VariableTagListItem SelectedTagItem
        {
            get { return selectedTagItem; }
            set
            {
                if (selectedTagItem != value)
                {
                    selectedTagItem = value;

                    SelectTagItemChanged();
                    NotifyOfPropertyChange(() => SelectedTagItem);
                    NotifyOfPropertyChange(() => SelectedVariableName);
                    NotifyOfPropertyChange(() => CanSelect);
                    NotifyOfPropertyChange(() => CanSave);
                }
            }
        }

        private string searchVariableName = string.Empty;
        /// <summary>
        /// Text of the search box; Search trims it and writes it back, while ClearVariableTagList
        /// and a double-click on a non-leaf item reset it to empty.
        /// </summary>
        public string SearchVariableName
        {
            get { return searchVariableName; }
            set
            {
                if (!value.Equals(searchVariableName))
                {
                    searchVariableName = value;
                    NotifyOfPropertyChange(() => SearchVariableName);
                }
            }
        }

        /// <summary>
        /// 选中变量
        /// </summary>
        private string selectedVariableName;
        /// <summary>
        /// Name handed back to the caller after OK: the full name of the selected leaf, with an
        /// index suffix for an array element, or empty when a non-leaf is selected.
        /// </summary>
        public string SelectedVariableName
        {
            get { return selectedVariableName; }
            set
            {
                if (!value.Equals(selectedVariableName))
                {
                    selectedVariableName = value;
                    NotifyOfPropertyChange(() => SelectedVariableName);
                }
            }
        }
        private bool showComments;
        /// <summary>
        /// On a real change the new state is saved for the selected device and applied to the tree;
        /// an unchanged value still raises the notification so bindings re-read it.
        /// </summary>
        public bool ShowComments
        {
            get
            {
                return showComments;
            }
            set
            {
                if (!value.Equals(showComments))
                {
                    showComments = value;
                    NotifyOfPropertyChange(() => ShowComments);
                    UpdCommentStatus(showComments);
                    RefreshVariableTagTreeComments(showComments);
                }
                else
                {
                    NotifyOfPropertyChange(() => ShowComments);
                }
            }
        }

        private bool isSelectBtnVisiable;
        /// <summary>
        /// Both constructors make the select button visible; IsSaveBtnVisiable is derived as its
        /// inverse.
        /// </summary>
        public bool IsSelectBtnVisiable
        {
            get
            {
                return isSelectBtnVisiable;
            }
            set
            {
                if (isSelectBtnVisiable != value)
                {
                    isSelectBtnVisiable = value;
                    NotifyOfPropertyChange(() => IsSelectBtnVisiable);
                }
            }
        }

        /// <summary>
        /// Computed from IsSelectBtnVisiable on each read, so the select and save buttons are never
        /// visible together.
        /// </summary>
        public bool IsSaveBtnVisiable
        {
            get { return !IsSelectBtnVisiable; }
        }

        /// <summary>
        /// Tag界面，控制导入按钮
        /// </summary>
        public bool CanImport
        {
            // Guard that Caliburn.Micro pairs with the Import action; Import reads
            // SelectedDevice.Id without a null check, so it relies on this guard.
            get { return SelectedDevice != null; }
        }

        /// <summary>
        /// Tag界面，控制保存按钮
        /// </summary>
        public bool CanSave
        {
            // True after any list item has been selected since the last reset, whether or not its
            // comment changed.
            get { return clickedTagListItems.Count > 0; }
        }
        public bool TreeViewLoaded
        {
            // With no root the lifted comparison yields false, and a root without children also
            // counts as not loaded.
            get { return VariableTagTreeNodes?.ChildCount > 0; }
        }

        /// <summary>
        /// 选择按钮
        /// </summary>
        public bool CanSelect
        {
            // Only leaves set a non-empty SelectedVariableName, so selecting a non-leaf item
            // disables the select button.
            get
            {
                if (!string.IsNullOrEmpty(SelectedVariableName))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsNewVariableTagDriver
        {
            get
            {
                // Evaluated on every read, not cached; Import captures it once because it is
                // consulted both before and after the import.
                return SelectedDevice != null && VariableTagManagerV2.Instance.IsNewVariableTagDriver(SelectedDevice.Id);
            }
        }        

        #endregion

        /// <summary>
        /// Used without a preselected device. isCleckOnse is set to true here, so double-clicking a
        /// leaf never closes the dialog and the user must press OK.
        /// </summary>
        public IotPlatformVariableTagLibViewModel([NotNull]IHmiProject hmiProject)
        {
            _hmiProject = hmiProject;
            DeviceIsEnable = true;
            isCleckOnse = true;
            IsSelectBtnVisiable = true;
            NotifyOfPropertyChange(() => IsIotVariableInfoDeleteEnabled);
        }

        /// <summary>
        /// Preselects the device with this Id once the view loads. isCleckOnse keeps its default
        /// false, so double-clicking a selectable leaf closes the dialog through OK.
        /// </summary>
        public IotPlatformVariableTagLibViewModel([NotNull]IHmiProject hmiProject, Guid deviceId)
        {
            _hmiProject = hmiProject;
            _deviceId = deviceId;
            DeviceIsEnable = true;
            IsSelectBtnVisiable = true;
            NotifyOfPropertyChange(() => IsIotVariableInfoDeleteEnabled);
        }

        /// <summary>
        /// Passed to the V2 tree loader; for the device family that carries AccessRight it also
        /// limits the detail list to items whose AccessRight is 0.
        /// </summary>
        public bool IsFilterReadOnly { get; set; }

        /// <summary>
        /// Creates the empty Model that SelectedDevice and InitVariableTagTree read, and sets the
        /// localized title from the resource string.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.DeviceTag.VariableLibrary}");
            Model = new VariableTagLibraryInfo();
        }

        /// <summary>
        /// Kept so the view model can focus the tree or list, scroll the list and update the
        /// select-all header checkbox.
        /// </summary>
        private IotPlatformVariableTagLibView _currentView;
        /// <summary>
        /// The view is stored before the tree load because the list helpers use it, and
        /// _isViewLoaded is set last so the preselection made in InitVariableTagTree does not
        /// trigger a second refresh through the SelectedDevice setter.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (view is IotPlatformVariableTagLibView)
                _currentView = view as IotPlatformVariableTagLibView;
            InitVariableTagTree();
            _isViewLoaded = true;
        }

        /// <summary>
        /// 变量标签导入
        /// </summary>
        public void Import()
        {
            // The device Id is read once up front and used by every branch below; each branch sets
            // importResult only when its own path reports success.
            var deviceId = SelectedDevice.Id;
            try
            {
                var devDt = IotPlatformVariableInfoDAL.GetIotPlatformVariableByDeviceId(deviceId);
                if (devDt.Rows.Count > 0 && Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.This.operation.may.result.in.mismatched.variable.labels.IoT.platform}"),
                    ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"),
                    MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, false) != MessageBoxResult.Yes)
                {
                    return;
                }
            }
            catch (Exception)
            {
                
            }
            var importResult = false;
            // Captured once so the branch chosen below and the cleanup after a successful import
            // use the same answer.
            var oldIsNewVariableTagDriver = IsNewVariableTagDriver;

            // A positive MaxStructTag from the current HMI configuration only produces a warning
            // naming the HMI and the limit; the import continues either way.
            var maxTag = FsProjectService.CurrentProject.HMIInfo.HMIConfig.MaxStructTag;
            if (maxTag > 0)
            {
                FenviDor.Services.Fs.MessageService.ShowWarning(string.Format(StringParser.Parse("${res:VariableTagImportWarning}"), FsProjectService.CurrentProject.HMIInfo.HMIConfig.Name, maxTag));
            }

            // Checked before the driver version, so this device family always uses its own dialog;
            // success comes from IsNewDataImported rather than from the dialog result.
            if (VariableTagManager.Instance.IsSiemensVariableTag(deviceId))
            {
                var siemensVM = new DeviceTag.SiemensTagImport.SiemensTiaProjectImportViewModel(deviceId, true);
                IoC.Get<IWindowManager>().ShowDialog(siemensVM);
                if (siemensVM.IsNewDataImported)
                {
                    importResult = true;
                }
            }
            else if (oldIsNewVariableTagDriver)
            {
                // Each branch of this chain opens a family-specific dialog, turns its nodes into
                // VariableTagNode objects, passes them to a VariableTagManagerV2 init method with
                // 0 as the second argument, saves, and reloads the tree; the first matching check
                // wins.
                if (VariableTagManager.Instance.IsPrivalixVariableTag(deviceId))
                {
                    var windowViewModel = new PrivalixImportViewModel(deviceId, false);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    // Only a confirmed dialog imports; a false result shows the failure message
                    // and leaves importResult false.
                    if (dialogResult.Value)
                    {
                        VariableTagManagerV2.Instance.PrivalixVariableTagInit(deviceId, 0, windowViewModel.BackhoffVariableTagTreeNode, windowViewModel.CustomTypes);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        importResult = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show("导入失败");
                    }
                }
                else if (VariableTagManager.Instance.IsABCompactVariableTag(deviceId))
                {
                    var windowViewModel = new ABCompactImportViewModel(deviceId);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    if (dialogResult.Value)
                    {
                        // Only name, data type, string length, array dimensions, sub-tags and
                        // comment are carried into each new node.
                        var varList = new List<VariableTagNode>();
                        foreach (var itemtag in windowViewModel.ABCompactVariableTagTreeNode)
                        {
                            var varNode = new VariableTagNode();
                            varNode.Name = itemtag.Name;
                            varNode.DataType = itemtag.DataType;
                            varNode.StringLength = itemtag.StringLength;
                            varNode.ArrayDims = itemtag.ArrayDims;

                            varNode.SubVariableTags = itemtag.SubVariableTags;
                            varNode.Comment = itemtag.Comment;
                            varList.Add(varNode);
                        }
                        VariableTagManagerV2.Instance.ABCompactVariableTagInit(deviceId, 0,varList);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        importResult = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show("导入失败");
                    }
                }
                else if (VariableTagManager.Instance.IsSuperConVariableTag(deviceId))
                {
                    var windowViewModel = new SuperConImportViewModel(deviceId);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    // Unlike its neighbouring branches, a cancelled dialog here shows no message.
                    if (dialogResult.Value)
                    {
                        // This family carries more per-tag fields: configuration UUID, both IP
                        // addresses, redundancy flag, index, offset and bit offset, safety flag
                        // and access right; AccessRight later drives the read-only filter in
                        // RefreshVariableTagListView.
                        var varList = new List<VariableTagNode>();
                        foreach (var itemvmtag in windowViewModel.SuperConVariableTagTreeNode)
                        {
                            var varNode = new VariableTagNode();
                            varNode.CfgUUID = itemvmtag.CfgUUID;
                            varNode.Name = itemvmtag.Name;
                            varNode.DataType = itemvmtag.DataType;
                            varNode.StringLength = itemvmtag.StringLength;
                            varNode.ArrayDims = itemvmtag.ArrayDims;
                            varNode.SubVariableTags = itemvmtag.SubVariableTags;
                            varNode.Comment = itemvmtag.Comment;
                            varNode.IPAddrA = itemvmtag.IPAddrA;
                            varNode.IPAaddrB = itemvmtag.IPAaddrB;
                            varNode.ReduFlag = itemvmtag.ReduFlag;
                            varNode.Index = itemvmtag.Index;
                            varNode.BitOffset = itemvmtag.BitOffset;
                            varNode.Offset = itemvmtag.Offset;
                            varNode.IsSafety = itemvmtag.IsSafety;
                            varNode.AccessRight = itemvmtag.AccessRight;
                            varList.Add(varNode);
                        }
                        VariableTagManagerV2.Instance.SuperConVariableTagInit(deviceId, 0, varList);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        importResult = true;
                        RefreshVariableTagTree();
                    }
                }
                else if (VariableTagManager.Instance.IsOmronVariableTag(deviceId))//欧姆龙标签导入
                {
                    // A method-choice dialog comes first: File leads straight to the file import
                    // dialog, while Context opens a content dialog that either falls back to the
                    // file import dialog or finishes with its own result. Whichever of the four
                    // routes confirms, the nodes are converted the same way and stored through the
                    // same V2 init call.
                    var windowViewModel = new OmronImportMethodViewModel(deviceId);
                    IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    if (windowViewModel.ImportMethod == ImportMethodType.File)
                    {
                        var finishImportdlg = new OmronTagImportViewModel(deviceId);
                        var dialogResult = IoC.Get<IWindowManager>().ShowDialog(finishImportdlg);
                        if (dialogResult.Value)
                        {
                            var varList = new List<VariableTagNode>();
                            foreach (var itemvmtag in finishImportdlg.OmronTagInfoVariableTagTreeNode)
                            {
                                var varNode = new VariableTagNode();
                                varNode.Name = itemvmtag.Name;
                                varNode.DataType = itemvmtag.DataType;
                                varNode.StringLength = itemvmtag.StringLength;
                                varNode.ArrayDims = itemvmtag.ArrayDims;
                                varNode.SubVariableTags = itemvmtag.SubVariableTags;
                                varNode.Comment = itemvmtag.Comment;
                                varList.Add(varNode);
                            }
                            VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                            VariableTagManagerV2.Instance.SaveVariableChanges();
                            importResult = true;
                            RefreshVariableTagTree();
                        }
                    }
                    else if (windowViewModel.ImportMethod == ImportMethodType.Context)
                    {
                        var importContentViewViewModel = new OmronContentImportViewModel(deviceId);
                        var dialogResult = IoC.Get<IWindowManager>().ShowDialog(importContentViewViewModel);
                        // FileOpen from the content dialog means the user switched to file import,
                        // so the file dialog is shown next.
                        if (importContentViewViewModel.ImportResType == ContentImportResType.FileOpen)
                        {
                            var finishImportdlg = new OmronTagImportViewModel(deviceId);
                            dialogResult = IoC.Get<IWindowManager>().ShowDialog(finishImportdlg);
                            if (dialogResult.Value)
                            {
                                var varList = new List<VariableTagNode>();
                                foreach (var itemvmtag in finishImportdlg.OmronTagInfoVariableTagTreeNode)
                                {
                                    var varNode = new VariableTagNode();
                                    varNode.Name = itemvmtag.Name;
                                    varNode.DataType = itemvmtag.DataType;
                                    varNode.StringLength = itemvmtag.StringLength;
                                    varNode.ArrayDims = itemvmtag.ArrayDims;
                                    varNode.SubVariableTags = itemvmtag.SubVariableTags;
                                    varNode.Comment = itemvmtag.Comment;
                                    varList.Add(varNode);
                                }
                                VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                                VariableTagManagerV2.Instance.SaveVariableChanges();
                                importResult = true;
                                RefreshVariableTagTree();
                            }
                        }
                        else if (importContentViewViewModel.ImportResType == ContentImportResType.Ok)
                        {
                            // The finish step either asks for the file dialog as well, or (Import)
                            // already holds parsed nodes, which are stored without any further
                            // dialog.
                            if (importContentViewViewModel.FinishImportVm.FinishResType == FinishResType.FileOpen)
                            {
                                var finishImportdlg = new OmronTagImportViewModel(deviceId);
                                dialogResult = IoC.Get<IWindowManager>().ShowDialog(finishImportdlg);
                                if (dialogResult.Value)
                                {
                                    var varList = new List<VariableTagNode>();
                                    foreach (var itemvmtag in finishImportdlg.OmronTagInfoVariableTagTreeNode)
                                    {
                                        var varNode = new VariableTagNode();
                                        varNode.Name = itemvmtag.Name;
                                        varNode.DataType = itemvmtag.DataType;
                                        varNode.StringLength = itemvmtag.StringLength;
                                        varNode.ArrayDims = itemvmtag.ArrayDims;
                                        varNode.SubVariableTags = itemvmtag.SubVariableTags;
                                        varNode.Comment = itemvmtag.Comment;
                                        varList.Add(varNode);
                                    }
                                    VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                                    VariableTagManagerV2.Instance.SaveVariableChanges();
                                    importResult = true;
                                    RefreshVariableTagTree();
                                }
                            }
                            else if (importContentViewViewModel.FinishImportVm.FinishResType == FinishResType.Import)
                            {
                                var varList = new List<VariableTagNode>();
                                foreach (var itemvmtag in importContentViewViewModel.FinishImportVm.OmronTagInfoVariableTagTreeNode)
                                {
                                    var varNode = new VariableTagNode();
                                    varNode.Name = itemvmtag.Name;
                                    varNode.DataType = itemvmtag.DataType;
                                    varNode.StringLength = itemvmtag.StringLength;
                                    varNode.ArrayDims = itemvmtag.ArrayDims;
                                    varNode.SubVariableTags = itemvmtag.SubVariableTags;
                                    varNode.Comment = itemvmtag.Comment;
                                    varList.Add(varNode);
                                }
                                VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                                VariableTagManagerV2.Instance.SaveVariableChanges();
                                importResult = true;
                                RefreshVariableTagTree();
                            }
                        }

                    }
                }
                else if (VariableTagManager.Instance.IsKEYENCEVariableKV8000Tag(deviceId))//基恩士标签导入
                {
                    var windowViewModel = new KEYENCEImportViewModel(deviceId);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    // Compared with == true, so a null dialog result counts as not confirmed; the
                    // converted nodes come from the dialog's tag node list and go through the same
                    // V2 init call as the branch above.
                    if (dialogResult == true)
                    {
                        var varList = new List<VariableTagNode>();
                        foreach (var itemvmtag in windowViewModel.OmronTagInfoVariableTagTreeNode)
                        {
                            var varNode = new VariableTagNode();
                            varNode.Name = itemvmtag.Name;
                            varNode.DataType = itemvmtag.DataType;
                            varNode.StringLength = itemvmtag.StringLength;
                            varNode.ArrayDims = itemvmtag.ArrayDims;
                            varNode.SubVariableTags = itemvmtag.SubVariableTags;
                            varNode.Comment = itemvmtag.Comment;
                            varList.Add(varNode);
                        }
                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                        VariableTagManagerV2.Instance.SaveVariableChanges();

                        RefreshVariableTagTree();
                    }
                }
                else if (VariableTagManager.Instance.IsKEYENCEVariableKVX520Tag(deviceId))
                {
                    // Same conversion and V2 call as the branch above, using this dialog's own
                    // view model.
                    var windowViewModel = new KEYENCEImportViewKvX520Model(deviceId);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    if (dialogResult == true)
                    {
                        var varList = new List<VariableTagNode>();
                        foreach (var itemvmtag in windowViewModel.OmronTagInfoVariableTagTreeNode)
                        {
                            var varNode = new VariableTagNode();
                            varNode.Name = itemvmtag.Name;
                            varNode.DataType = itemvmtag.DataType;
                            varNode.StringLength = itemvmtag.StringLength;
                            varNode.ArrayDims = itemvmtag.ArrayDims;
                            varNode.SubVariableTags = itemvmtag.SubVariableTags;
                            varNode.Comment = itemvmtag.Comment;
                            varList.Add(varNode);
                        }
                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                        VariableTagManagerV2.Instance.SaveVariableChanges();

                        RefreshVariableTagTree();
                    }
                }
                else if (OPCUATagManager.Instance.IsOpcUaClientDevice(deviceId, 0))
                {
                    // For an OPC UA client device a file is chosen directly, with no import
                    // dialog; the path must be non-empty and the file must exist before anything
                    // is read.
                    var openFileDialog =
                        FileBrowseHelper.OpenFileDialog("*.xls", "Excel files|*.xls|XML files|*.xml");
                    var dialogResult = openFileDialog.ShowDialog();
                    if (dialogResult == true && !string.IsNullOrEmpty(openFileDialog.FileName) && System.IO.File.Exists(openFileDialog.FileName))
                    {
                        var fileName = new FileName(openFileDialog.FileName);
                        try
                        {
                            // The extension is matched case-insensitively, so a file ending in
                            // .XLS takes the .xls path.
                            if (".xls".Equals(fileName.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                OPCUATagManager.Instance.ImportOPCUATagDataFromExcel(deviceId, fileName, true);
                            }
                            else if (".xml".Equals(fileName.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The XML importer receives the text "1 " followed by the file
                                // name in double quotes.
                                OPCUATagManager.Instance.ImportOPCUATagDataFromXML(deviceId, "1 \"" + fileName + "\"",
                                    true);
                            }
                            // Reached only when the importer did not throw; the handlers below
                            // turn format and I/O errors into localized messages and any other
                            // exception into its own message, each leaving importResult false.
                            importResult = true;
                            RefreshVariableTagTree();
                        }
                        catch (FormatException)
                        {
                            MessageService.ShowError(ICSharpCode.Core.StringParser.Parse("${res:VariableTagImport_InvalidFileFormat}"));
                            importResult = false;
                        }
                        catch (System.IO.IOException)
                        {
                            MessageService.ShowError(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.ImportFileIOException}"));
                            importResult = false;
                        }
                        catch (Exception ee)
                        {
                            MessageService.ShowError(ee.Message);
                            importResult = false;
                        }
                    }
                }
                else if (VariableTagManager.Instance.IsCodeSysVariableTag(deviceId))
                {
                    // Imported nodes are nested under a single application node built from the
                    // dialog's application tree node, so the list passed to the V2 call has
                    // exactly one top-level entry.
                    var windowViewModel = new CodeSysTagImportViewModel(deviceId);
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel);
                    if (dialogResult.Value)
                    {
                        var varList = new List<VariableTagNode>();

                        var varsysNode = new VariableTagNode();
                        varsysNode.Name = windowViewModel.CodeSysApplicationVariableTagTreeNode.Name;
                        varsysNode.DataType = windowViewModel.CodeSysApplicationVariableTagTreeNode.DataType;
                        varsysNode.StringLength = windowViewModel.CodeSysApplicationVariableTagTreeNode.StringLength;
                        varsysNode.ArrayDims = windowViewModel.CodeSysApplicationVariableTagTreeNode.ArrayDims;
                        varsysNode.Comment = windowViewModel.CodeSysApplicationVariableTagTreeNode.Comment;
                        // A fresh child list replaces the application node's sub-tags and receives
                        // one converted node per imported tag.
                        varsysNode.SubVariableTags = new List<VariableTagNode>();
                        foreach (var itemvmtag in windowViewModel.CodeSysCompactVariableTagTreeNode)
                        {
                            var varNode = new VariableTagNode();
                            varNode.Name = itemvmtag.Name;
                            varNode.DataType = itemvmtag.DataType;
                            varNode.StringLength = itemvmtag.StringLength;
                            varNode.ArrayDims = itemvmtag.ArrayDims;
                            varNode.SubVariableTags = itemvmtag.SubVariableTags;
                            varNode.Comment = itemvmtag.Comment;
                            varsysNode.SubVariableTags.Add(varNode);
                        }
                        varList.Add(varsysNode);
                        VariableTagManagerV2.Instance.CodeSysCompactVariableTagInit(deviceId, 0, varList);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        importResult = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        MessageBox.Show("导入失败");
                    }
                }
                else if (VariableTagManager.Instance.IsIconCipTag(deviceId))
                {
                    var windowViewModel = new IconCipImportViewModel(deviceId);
                    // Shown with the default dialog settings. Every converted node is flagged as
                    // safety-related, and a cancel shows the localized failure text and returns
                    // before the success handling.
                    var dialogResult = IoC.Get<IWindowManager>().ShowDialog(windowViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                    if (dialogResult == true)
                    {
                        var varList = new List<VariableTagNode>();
                        foreach (var itemvmtag in windowViewModel.IconCipCompactInfos)
                        {
                            var varNode = new VariableTagNode();
                            varNode.Name = itemvmtag.Name;
                            varNode.DataType = itemvmtag.DataType;
                            varNode.StringLength = itemvmtag.StringLength;
                            varNode.ArrayDims = itemvmtag.ArrayDims;
                            varNode.SubVariableTags = itemvmtag.SubVariableTags;
                            varNode.Comment = itemvmtag.Comment;
                            varNode.IsSafety = true;
                            varList.Add(varNode);
                        }
                        VariableTagManagerV2.Instance.OmronVariableTagInit(deviceId, 0, varList);
                        VariableTagManagerV2.Instance.SaveVariableChanges();
                        importResult = true;
                        RefreshVariableTagTree();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}"));
                        return;
                    }
                }
                else
                {
                    //导入数据至内存树结构
                    var tmpTagRoot = new VariableTagTreeNode();
                    // Fallback for any other device on the new driver: the V2 manager fills a
                    // temporary root, which replaces the displayed tree only when Import returns
                    // true.
                    if (VariableTagManagerV2.Instance.Import(deviceId, 0, tmpTagRoot) && tmpTagRoot != null)
                    {
                        importResult = true;
                        VariableTagTreeNodes = tmpTagRoot;
                    }
                }
            }
            else
            {
                // Devices on the older driver go through VariableTagManager.Import, whose boolean
                // result becomes the import result.
                if (VariableTagManager.Instance.Import(deviceId, true))
                    importResult = true;
            }
            if (importResult)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:VariableTagImportSuccess}"), StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                // Older-driver devices reload the tree here with loadChildren false. The
                // new-driver branches have already reloaded it, so only the stored comments are
                // cleared, both in the database and in the V2 manager.
                if (!oldIsNewVariableTagDriver)
                {
                    VariableTagTreeNodes = VariableTagManager.Instance.LoadVariableTagTreeNodes(SelectedDevice.Id, _addressType, false);
                }
                else
                {
                    // 清除注释
                    VariableTagV2DAL.DeleteCommentsByDeviceId(SelectedDevice.Id.ToString());
                    VariableTagManagerV2.Instance.DeleteVariableTagComments(SelectedDevice.Id);
                }
                // The list, selection and touched items from before the import are dropped, and
                // TreeViewLoaded is raised because replacing VariableTagTreeNodes does not raise
                // it.
                TagListItems = null;
                SelectedTagItem = null;
                clickedTagListItems.Clear();
                NotifyOfPropertyChange(() => TreeViewLoaded);
            }
        }

        /// <summary>
        /// 搜索按钮
        /// </summary>
        public void Search()
        {
            // Selection, touched items and tree highlighting are cleared before querying, so
            // unsaved comment edits are discarded. Only spaces are trimmed, and the query runs for
            // the selected device's Id, or a null Id when none is selected, on the manager that
            // matches the driver.
            SelectedVariableName = "";
            SelectedTagItem = null;
            clickedTagListItems.Clear();
            SearchVariableName = SearchVariableName?.Trim(' ');
            VariableTagTreeNodes?.ClearSelectedStatus();
            TagListItems = IsNewVariableTagDriver ? VariableTagManagerV2.Instance.GetVariableTagListByTagName(SearchVariableName, SelectedDevice?.Id, _addressType) : VariableTagManager.Instance.GetVariableTagListByTagName(SearchVariableName, SelectedDevice?.Id, _addressType);
            NotifyOfPropertyChange(() => TagListItems);
        }

        /// <summary>
        /// 按钮：确定
        /// </summary>
        public void OK()
        {
            // Closes with a true result; the caller reads SelectedVariableName afterwards.
            TryClose(true);
        }

        /// <summary>
        /// 按钮：保存
        /// </summary>
        public void Save()
        {
            try
            {
                // Each snapshot takes its Comments from the item in TagListItems with the same Id,
                // and snapshots without a counterpart are skipped. For example, a snapshot {Id 5,
                // "old"} and a list item with Id 5 now reading "new" send Id 5 with "new" to the
                // manager.
                if (clickedTagListItems.Count > 0)
                {
                    List<VariableTagListItem> updItems = new List<VariableTagListItem>();
                    foreach (VariableTagListItem item in clickedTagListItems)
                    {
                        VariableTagListItem newItem = TagListItems.FirstOrDefault(x => x.Id == item.Id);
                        if (newItem != null)
                        {
                            item.Comments = newItem.Comments;
                            updItems.Add(item);
                        }
                    } 
                    if (updItems.Count > 0)
                    {
                        // The wait dialog wraps only the manager call and is disposed when the
                        // using block ends, also when the call throws.
                        using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
                        {
                            monitor.Progress = double.NaN;

                            // 保存变量标签
                            if (IsNewVariableTagDriver)
                            {
                                VariableTagManagerV2.Instance.SaveVariableTagComments(SelectedDevice.Id, updItems, VariableTagTreeNodes);
                            }
                            else
                            {
                                VariableTagManager.Instance.SaveVariableTagComments(updItems, VariableTagTreeNodes);
                            }
                        }
                    }
                    // The touched list is cleared and the success message shown whenever there
                    // were snapshots, even if none matched; the tree comments are then refreshed
                    // whether or not anything was saved.
                    clickedTagListItems.Clear(); 
                    NotifyOfPropertyChange(() => CanSave);
                    MessageService.ShowMessage(StringParser.Parse("${res:SaveSuccessful}"), StringParser.Parse("${res:FenviDor.HMI.DeviceTag.VariableLibrary}"));
                } 
                RefreshVariableTagTreeComments(showComments);
            }
            catch (Exception ex)
            {
                // Any exception is logged with its full text and its message shown; the touched
                // items are then kept, so Save stays enabled.
                LoggingService.Error("Save Variable Tag Details Exception: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }

        public void Cancel()
        {
            // Closes with a false result.
            TryClose(false);
        }

        public void TreeViewSelectedItemChanged(object sender)
        {
            var node = sender as VariableTagTreeNode;
            if (node != null)
            {
                // New-driver trees load children on demand, so a selected node with children is
                // expanded. Its list is reloaded only when its TagId differs from the last handled
                // node, so a repeated event for the same node does not rebuild the list.
                if (IsNewVariableTagDriver)
                {
                    // 变量类型树，只加载叶节点
                    // 具备节点继续展开
                    if (node.ChildCount > 0)
                    {
                        node.Expand();
                    }
                    // 直接展开的节点不刷新
                    if (selectedNodeId != node.TagId)
                    {
                        RefreshVariableTagListView(null, node);
                    }
                    selectedNodeId = node.TagId;
                }
                else
                {
                    // Older-driver trees react only to a node that is actually selected and not
                    // already handled; it is expanded and its children are listed by TagId.
                    if (node.IsSelected)
                    {
                        if (node.TagId != selectedNodeId)
                        {
                            selectedNodeId = node.TagId;
                            node.Expand();
                            RefreshVariableTagListView(node.TagId);
                        }
                    }
                }
            }
            else
            {
                // A sender that is not a tree node resets the last handled node, so choosing the
                // same node again reloads its list.
                selectedNodeId = null;
            }
        }

        /// <summary>
        /// 更改备注后界面强制刷新
        /// </summary>
        /// <param name="tagListItem"></param>
        public void TextChangeForce(VariableTagListItem tagListItem)
        {
            // The parameter is not read; SelectTagItemChanged registers the currently selected
            // item as touched if it is not already, so an edited comment enables Save.
            SelectTagItemChanged();
            NotifyOfPropertyChange(() => CanSave);
        }

        /// <summary>
        /// ListView单击事件
        /// </summary>
        /// <param name="sender"></param>
        public void ListViewMouseDoubleClick(object sender)
        {
            var item = sender as VariableTagListItem;
            if (item != null)
            {
                // A non-leaf item jumps into the tree: the search text is cleared, the tree gets
                // focus, and the node matching the item's full name is expanded to and selected.
                if (!item.IsLeafNode)
                {
                    SearchVariableName = "";
                    _currentView.TagTreeView.Focus();
                    FocusOnTagTreeNodeByFullName(item.FullName);
                }
                else
                {
                    // A leaf closes the dialog only when it produced a name and isCleckOnse is
                    // false, which holds only with the device-Id constructor.
                    if (CanSelect && !isCleckOnse)
                    {
                        OK();
                    }
                }
            }

        }

        /// <summary>
        /// Adds a snapshot the first time an item Id is selected and rebuilds SelectedVariableName;
        /// when no item is selected, nothing changes.
        /// </summary>
        private void SelectTagItemChanged()
        {

            if (SelectedTagItem != null)
            {
                var oldItem = clickedTagListItems.FirstOrDefault(x => x.Id == SelectedTagItem.Id);
                if (null == oldItem)
                {
                    clickedTagListItems.Add(
                        new VariableTagListItem
                        {
                            Id = SelectedTagItem.Id,
                            FullName = SelectedTagItem.FullName,
                            Comments = SelectedTagItem.Comments
                        });
                }

                // A leaf array element gets its index appended, so FullName "Line.Speed" with
                // Index 3 becomes "Line.Speed[3]"; a non-leaf clears the name, which disables
                // CanSelect.
                if (SelectedTagItem?.IsLeafNode == true)
                {
                    SelectedVariableName = selectedTagItem.FullName;
                    if (SelectedTagItem.IsArray)
                    {
                        SelectedVariableName += string.Format("[{0}]", SelectedTagItem.Index);
                    }
                }
                else
                {
                    SelectedVariableName = "";
                }
            }
        }

        /// <summary>
        /// 初始化变量标签树
        /// </summary>
        private void InitVariableTagTree()
        {
            // With a device Id, the matching device is selected; if none matches, null is assigned
            // and the getter still falls back to the first device. The setter does not refresh
            // here because _isViewLoaded is still false, so the tree is loaded explicitly below.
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
        /// 刷新变量标签树
        /// </summary>
        private void RefreshVariableTagTree()
        {
            try
            {
                // The old tree and list are torn down first, so a failed load leaves an empty view
                // rather than stale data.
                VariableTagTreeNodes = null;
                ClearVariableTagList();
                if (SelectedDevice != null)
                {
                    // Children are loaded up front only when a tag name is waiting to be focused,
                    // so the path to it can be walked by name.
                    var loadChildren = !string.IsNullOrEmpty(_lastSelectedTagName);
                    VariableTagTreeNodes = IsNewVariableTagDriver ? VariableTagManagerV2.Instance.LoadVariableTagTreeNodes(SelectedDevice.Id, _addressType, loadChildren, IsFilterReadOnly) : VariableTagManager.Instance.LoadVariableTagTreeNodes(SelectedDevice.Id, _addressType, loadChildren);
                    // IOT变量库界面通过数据库里存的值进行显示
                    ShowComments = ShowCommentStatus();
                    // Scheduled only when a pending name exists; the callback focuses it on the UI
                    // thread.
                    if (!string.IsNullOrEmpty(_lastSelectedTagName))
                    {
                        // One-shot after 500 ms, giving the view time to bind the new tree. The
                        // callback hands the work to the UI thread.
                        timer = new Timer((x) =>
                        {
                            Execute.OnUIThread(() =>
                            {
                                // The pending name may already have been consumed by
                                // RefreshVariableTagListView before the timer fires, in which case
                                // the callback does nothing.
                                if (string.IsNullOrEmpty(_lastSelectedTagName))
                                {
                                    return;
                                }
                            FocusOnTagTreeNodeByFullName(_lastSelectedTagName);
                            // With an index pending, the name is cleared here; without one it
                            // stays set so RefreshVariableTagListView can match the leaf by name
                            // and clear it there.
                            if (_lastSelectedTagIndex.HasValue)
                            {
                                _lastSelectedTagName = null;
                            }
                            });
                        }, null, 500, 0);
                    }
                }
                // Raised here because assigning VariableTagTreeNodes does not raise it.
                NotifyOfPropertyChange(() => TreeViewLoaded);
            }
            catch (Exception ex)
            {
                // Load failures are logged and shown, leaving the cleared tree and list in place.
                LoggingService.Error("Refresh Tag List Exception: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 刷新备注
        /// </summary>
        private void RefreshVariableTagTreeComments(bool showComments)
        {
            try
            {
                // Skipped when no tree or an empty tree is loaded; failures while applying the
                // flag are logged and shown instead of reaching the ShowComments setter or Save.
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
        /// 刷新变量标签列表
        /// </summary>
        /// <param name="tagId"></param>
        /// <param name="selectedNode"></param>
        private void RefreshVariableTagListView(string tagId, VariableTagTreeNode selectedNode = null)
        {
            // Each reload first resets search, selection, touched items and the header checkbox.
            // New-driver lists come from the node object; older-driver lists come from the tag Id,
            // device and address filter.
            ClearVariableTagList();
            TagListItems = IsNewVariableTagDriver ? VariableTagManagerV2.Instance.GetVariableTagListByParentId(selectedNode) : VariableTagManager.Instance.GetVariableTagListByParentId(tagId, SelectedDevice?.Id, _addressType);

            // Indexes
            if (_lastSelectedTagIndex.HasValue)
            {
                // A pending index picks among leaf array items with that index: one match is
                // selected directly, several are narrowed by _lastSelectedTagName1 (nothing is
                // selected if that name matches none), and the index is then consumed.
                var objs = TagListItems.Where(x => x.IsArray && x.Index == _lastSelectedTagIndex.Value && x.IsLeafNode)
                    .ToList();
                if (objs.Count == 1)
                {
                    SelectedTagItem = objs[0];
                }
                else if (objs.Count > 1)
                {
                    SelectedTagItem = objs.FirstOrDefault(x => x.FullName == _lastSelectedTagName1);
                }
                _currentView.TagDetailList.Focus();
                _lastSelectedTagIndex = null;
            }
            else if (!string.IsNullOrEmpty(_lastSelectedTagName))
            {
                // Without an index, the pending name selects the non-array leaf with exactly that
                // full name, and the name is consumed whether or not it matched.
                SelectedTagItem =
                    TagListItems.Find(x => x.IsArray == false && x.FullName == _lastSelectedTagName && x.IsLeafNode);
                _currentView.TagDetailList.Focus();
                _lastSelectedTagName = null;
            }

            if (TagListItems?.Count > 0)
            {
                // The list scrolls to the selection, or to its first item when nothing was
                // selected.
                _currentView.TagDetailList.ScrollIntoView(SelectedTagItem == null
                    ? TagListItems[0]
                    : SelectedTagItem);

            }

            // For the family that carries AccessRight, read-only filtering keeps only items with
            // AccessRight 0; the filtered list replaces TagListItems after selection and scrolling
            // have been done.
            if (VariableTagManager.Instance.IsSuperConVariableTag(SelectedDevice.Id) && IsFilterReadOnly)
            {
                TagListItems = TagListItems.Where(x => x.AccessRight == 0).ToList();
            }
            // The header checkbox is synced last so it reflects the final list.
            SelectAllIsCleck();
        }

        /// <summary>
        /// 树节点选择
        /// </summary>
        private void FocusOnTagTreeNodeByFullName(string fullName)
        {
            // A leading dot is swapped for VariableTagUtil.TempPrefixDot so Split does not cut it
            // off as an empty segment; each segment turns the marker back into a dot below.
            if (fullName.StartsWith("."))
            {
                fullName = VariableTagUtil.TempPrefixDot + fullName.TrimStart('.');
            }
            var names = fullName.Split('.');
            if (names.Length == 0) return;
            if (VariableTagTreeNodes?.ChildCount > 0)
            {
                // The walk starts at the root's first child, and each name is looked up among the
                // children of the current node after expanding it.
                if (VariableTagTreeNodes.Children[0] is VariableTagTreeNode node)
                {
                    List<string> splitNames = new List<string>();
                    foreach (var tmpName in names)
                    {
                        var name = tmpName.Replace(VariableTagUtil.TempPrefixDot, "."); //处理字符串中".xxx" "."替换为VariableTagUtil.TempPrefixDot
                        // A segment ending in "]" is split at its first "[" into a base name and
                        // an index part, so "A.B[2]" yields the names A, B and [2].
                        if (name.EndsWith("]"))
                        {
                            int splitIdx = name.IndexOf("[");
                            var baseName = name.Substring(0, splitIdx);
                            var nameIdx = name.Substring(splitIdx);
                            splitNames.Add(baseName);
                            splitNames.Add(nameIdx);
                        }
                        else
                        {
                            splitNames.Add(name);
                        }
                    }
                    var tmpNode = node;
                    foreach (var name in splitNames)
                    {
                        tmpNode.Expand();
                        foreach (var item in tmpNode.Children)
                        {
                            if (!(item is VariableTagTreeNode chds)) continue;
                            // 最后一个节点为带数组后缀
                            if (chds.TagName == name)
                            {
                                tmpNode = chds;
                                break;
                            }
                            // A child whose TagName ends in "]" also matches when it equals the
                            // name plus the last split entry; with the names A, B and [2], a child
                            // named "B[2]" matches at B.
                            if (chds.TagName.EndsWith("]"))
                            {
                                if (chds.TagName == name + splitNames[splitNames.Count - 1])
                                {
                                    tmpNode = chds;
                                    break;
                                }
                            }
                        }
                    }
                    // A name that matches no child leaves the walk on the current node, and the
                    // next name is tried from there; whatever node is reached at the end is
                    // selected.
                    tmpNode.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 清除变量标签树及其变量列表
        /// </summary>
        private void ClearVariableTagList()
        {
            // Called before every tree or list reload; it drops unsaved comment snapshots along
            // with the selection and resets the select-all checkbox.
            SearchVariableName = "";
            SelectedVariableName = "";
            TagListItems = null;
            SelectedTagItem = null;
            clickedTagListItems.Clear();
            SelectAllIsCleck();
        }

        private bool ShowCommentStatus()
        {
            string staus = string.Empty;
            // The setting key is "TagShowComment" followed by the device Guid. A missing or empty
            // value is stored as "False" and read as false; Convert.ToBoolean accepts "True" or
            // "False" in any case and throws FormatException for other text, which
            // RefreshVariableTagTree catches.
            staus = SystemSettingDAL.GetSystemSettingByKey($"TagShowComment{SelectedDevice.Id}");
            if (string.IsNullOrEmpty(staus))
            {
                staus = false.ToString();
                SystemSettingDAL.InsertSystemSetting($"TagShowComment{SelectedDevice.Id}", staus);
            }
            return Convert.ToBoolean(staus);
        }

        /// <summary>
        /// 修改显示备注状态
        /// </summary>
        private void UpdCommentStatus(bool status)
        {
            // Writes "True" or "False" under the same per-device key; the ShowComments setter
            // calls it only when the value actually changes.
            SystemSettingDAL.UpdateSystemSetting($"TagShowComment{SelectedDevice.Id}", status.ToString());
        }


        /// <summary>
        /// IOT变量列表全选控制
        /// </summary>
        public bool MontorsIsCheckedSelectAll
        {
            get
            {
                // True when every list item is selected, including an empty list where both counts
                // are 0; false when there is no list.
                if (TagListItems != null)
                {
                    var selectCount = TagListItems?.Count(x => x.IsSelected);
                    if (selectCount == TagListItems.Count())
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// IOT变量删除按钮控制
        /// </summary>
        public bool IsIotVariableInfoDeleteEnabled
        {
            get
            {
                // Enabled when at least one list item is selected; with no list it is disabled.
                if (TagListItems != null)
                {
                    var selectCount = TagListItems?.Count(x => x.IsSelected);
                    if (selectCount <= 0)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 选择列
        /// </summary>
        /// <param name="selected"></param>
        public void PlatformVariableSelectAll(bool selected)
        {
            // Applies the header checkbox state to every item and does nothing when there is no
            // list; the header itself is not rewritten here.
            if (TagListItems != null)
            {
                TagListItems.ForEach(x => x.IsSelected = selected);
                NotifyOfPropertyChange(() => IsIotVariableInfoDeleteEnabled);
            }
        }

        /// <summary>
        /// 单个选择后，更改删除按钮颜色
        /// </summary>
        public void PlatformVariableSelectCheck(object obj, bool selected)
        {
            // The selected flag is not read; for a list item the delete state and the header
            // checkbox are recomputed from the items.
            if (obj is VariableTagListItem)
            {
                NotifyOfPropertyChange(() => IsIotVariableInfoDeleteEnabled);
                SelectAllIsCleck();
            }
        }

        /// <summary>
        /// 使全选按钮显示正确
        /// </summary>
        public void SelectAllIsCleck()
        {
            // Writes straight into the first column's header CheckBox; any failure, such as no
            // view yet or a header that is not a CheckBox, is swallowed so list resets never fail
            // because of it.
            try
            {
                (_currentView.TagDetailList.Columns[0].Header as System.Windows.Controls.CheckBox).IsChecked = MontorsIsCheckedSelectAll;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Holds the one-shot focus timer; keeping it in a field keeps it referenced until it
        /// fires, and each refresh with a pending name replaces it.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// True only with the project-only constructor; it then blocks closing the dialog by
        /// double-clicking a leaf.
        /// </summary>
        private bool isCleckOnse = false;
        /// <summary>
        /// Set at the end of OnViewLoaded; until then SelectedDevice changes do not reload the
        /// tree.
        /// </summary>
        private bool _isViewLoaded;
        /// <summary>
        /// Full name of a tag to focus after the next tree load; consumed by the timer callback or
        /// by RefreshVariableTagListView.
        /// </summary>
        private string _lastSelectedTagName;
        /// <summary>
        /// Array index that, when set, selects a matching leaf array item on the next list load and
        /// is then cleared.
        /// </summary>
        private int? _lastSelectedTagIndex;
        /// <summary>
        /// Full name used to choose one item when several array items share the pending index.
        /// </summary>
        private string _lastSelectedTagName1;
        /// <summary>
        /// TagId of the last tree node whose list was handled, used to skip reloading the same
        /// node's list.
        /// </summary>
        private string selectedNodeId;
    }
}
