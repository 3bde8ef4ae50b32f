/*
 * Drives the device tag library dialog. It loads a DeviceTagLibraryInfo from the injected
 * DeviceTagLibraryData, mirrors it as a tree of DeviceTagLibraryCategoryNode objects, and shows a
 * DeviceTagItemViewModel for the selected device node. Adding a device runs
 * DeviceTagManufacturerViewModel as a modal dialog, then puts a new tag under the matching
 * category, creating that category if needed. Deleting either empties a whole category or removes
 * one tag. Each add or delete ends by rebuilding the tree from Model. Save writes the model to a
 * file under the project directory, asks the project's tag library service to reload it, and
 * closes.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Collections.Generic;
using IEventAggregator = Torvoto.Services.IEventAggregator;
using IoC = Torvoto.Infrastructure.IoC;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// Exposes its DeviceTagLibraryInfo model to IModelHost as a plain object, and uses
    /// ActivateItem to swap the item editor shown for the selected tree node.
    /// </summary>
    public class DeviceTagLibViewModel : ConductorWithModel<Object,DeviceTagLibraryInfo>, 
        IModelHost
    {
        Object IModelHost.Model { get { return base.Model; } }
        private readonly IDependencyResolver _resolver;
        private readonly IStringParser _stringParser;
        private readonly IHmiProject _hmiProject;
        private readonly IWindowManager _windowManager;
        private readonly DeviceTagLibraryData _deviceTagLibraryData;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Throws ArgumentNullException for a null resolver, stringParser, windowManager or
        /// eventAggregator. Five of the dependencies are later handed to each
        /// DeviceTagItemViewModel built in SelectedItemChanged.
        /// </summary>
        public DeviceTagLibViewModel([NotNull] IDependencyResolver resolver, [NotNull] IStringParser stringParser, 
            [NotNull] IHmiProject hmiProject, [NotNull] DeviceTagLibraryData data, 
            [NotNull] IWindowManager windowManager,[NotNull] IEventAggregator eventAggregator)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            
            _resolver = resolver;
            _stringParser = stringParser;
            _hmiProject = hmiProject;
            if (windowManager == null) throw new ArgumentNullException("windowManager");
            _windowManager = windowManager;
            _deviceTagLibraryData = data;
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Order matters: the model must be loaded before the category tree is built from it.
        /// RefreshTreeNodes later rebuilds this same root node.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = DeviceLibrary();
            // A fresh DeviceTagLibraryInfo is resolved and filled from the injected data. Save
            // later writes through Model.Data.
            Model = IoC.Resolve<DeviceTagLibraryInfo>().Load(_deviceTagLibraryData);
            // The root node is created with the project, and BuildNodes fills its children from
            // the loaded model.
            CategoryNodes = new DeviceTagLibraryCategoryNode(_hmiProject);
            CategoryNodes.BuildNodes(Model);
        }


        private DeviceTagLibraryCategoryNode _categoryNodes;
        public DeviceTagLibraryCategoryNode CategoryNodes
        {
            get { return _categoryNodes; }
            set
            {
                if (_categoryNodes == value) return;
                _categoryNodes = value;
                NotifyOfPropertyChange(() => CategoryNodes);
            }
        }

        private DeviceTagLibraryCategoryNode _selectedCategoryNode;
        public DeviceTagLibraryCategoryNode SelectedCategoryNode
        {
            get { return _selectedCategoryNode; }
            set
            {
                if (_selectedCategoryNode == value) return;
                _selectedCategoryNode = value;
                // CanDelete is kept equal to "a node is selected", and it is updated before the
                // SelectedCategoryNode notification is raised.
                CanDelete = _selectedCategoryNode != null;
                NotifyOfPropertyChange(() => SelectedCategoryNode);
            }
        }

        /// <summary>
        /// Called on tree selection changes. A null node only clears the selection. A root node or
        /// a missing model empties the editor pane. A child node opens an editor for the tag whose
        /// category DeviceType and DeviceId match the node.
        /// </summary>
        public void SelectedItemChanged(DeviceTagLibraryCategoryNode node)
        {
            SelectedCategoryNode = node;
            if (node == null) return;
            if (node.NodeType == NodeType.Root)
            {
                ActivateItem(null);
                return;
            }
            if (Model == null)
            {
                ActivateItem(null);
                return;
            }
            // Both First calls expect a matching category and tag, and First throws
            // InvalidOperationException when none matches.
            var view = new DeviceTagItemViewModel(_resolver,_stringParser,_hmiProject,_windowManager,_eventAggregator)
            {
                Model =Model.Categorys.First(t => t.DeviceType == node.DeviceType).Tags.First(t => t.DeviceId == node.DeviceId)
            };
            // The editor is enabled only when a tag was found and the project's tag library
            // service reports its device id as a tag device.
            view.IsEnable = view.Model != null && _hmiProject.Services.DeviceTagLibraryService.IsTagDevice(view.Model.DeviceId);
            ActivateItem(view);
        }

        private bool _canDelete;
        public bool CanDelete
        {
            get { return _canDelete; }
            set
            {
                if (value == _canDelete) return;
                _canDelete = value;
                NotifyOfPropertyChange(() => CanDelete);
            }
        }

        /// <summary>
        /// Opens the manufacturer dialog, starting on the Serial type. A device is added only when
        /// the dialog returns true and both the dialog model and this model exist.
        /// </summary>
        public void AddDevice()
        {
            var viewModel= new DeviceTagManufacturerViewModel(_hmiProject, HmiDeviceType.Serial);
            if(_windowManager.ShowDialog(viewModel,null,WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                if (viewModel.Model == null) return;
                if (Model == null) return;
                var deviceId = viewModel.Model.SelectPlc;
                var deviceType = viewModel.Model.DeviceType;
                // A device id may appear only once in the whole library, across all categories.
                // For example, adding id 5 under EtherNet while Serial already lists id 5 shows a
                // notice and adds nothing.
                if (Model.Categorys.Any(t => t.Tags.Any(p => p.DeviceId == deviceId)))
                {
                    MessageService.Show(AddDeviceLibraryMessage(),Title(),System.Windows.MessageBoxButton.OK,System.Windows.MessageBoxImage.Asterisk);
                    return;
                }
                AddChild(deviceType,deviceId);
            }
        }

        /// <summary>
        /// Adds a new empty tag carrying deviceId to the category for deviceType, then rebuilds the
        /// tree.
        /// </summary>
        private void AddChild(HmiDeviceType deviceType,int deviceId)
        {
            if (Model == null) return;
            // The existence test runs on a list loaded over the raw Model.Data.Categorys, while
            // the insert goes through Model.Categorys. First relies on the two agreeing about
            // which categories exist.
            if (_resolver.Resolve<DeviceTagLibraryCategoryInfoList>().Load(Model.Data.Categorys).IsExists(deviceType))
            {
                var info = _resolver.Resolve<DeviceTagInfo>().Load(new DeviceTagData());
                info.DeviceId = deviceId;
                Model.Categorys.First(t => t.DeviceType == deviceType).Tags.Add(info);
            }
            else
            {
                // No category exists for this type yet, so a new one is created holding just the
                // new tag and appended to the model.
                var categoryInfo =
                    _resolver.Resolve<DeviceTagLibraryCategoryInfo>().Load(new DeviceTagLibraryCategoryData());
                categoryInfo.DeviceType = deviceType;
                var tagInfo = _resolver.Resolve<DeviceTagInfo>().Load(new DeviceTagData());
                tagInfo.DeviceId =deviceId;
                categoryInfo.Tags.Add(tagInfo);
                Model.Categorys.Add(categoryInfo);
            }
            RefreshTreeNodes();
        }

        /// <summary>
        /// Clears the root's children and builds them again from the current Model, so the tree
        /// reflects every add and delete.
        /// </summary>
        private void RefreshTreeNodes()
        {
            CategoryNodes.ClearChildren();
            CategoryNodes.BuildNodes(Model);
        }

        /// <summary>
        /// Each static helper below returns the localized text for one resource key through
        /// StringParser.Parse.
        /// </summary>
        public static string ChooseDeviceNode()
        {
            return StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.SelectNode}");
        }

        /// <summary>
        /// Used as the caption of the notices and the child-delete confirmation in this class.
        /// </summary>
        public static string Title()
        {
            return StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
        }

        /// <summary>
        /// With no selection, a notice is shown. Otherwise the category for the selected node's
        /// DeviceType is looked up, and nothing happens if the model or that category is missing.
        /// </summary>
        public void DeleteDevice()
        {
            if(SelectedCategoryNode == null)
            {
                MessageService.Show(ChooseDeviceNode(),Title(),System.Windows.MessageBoxButton.OK,System.Windows.MessageBoxImage.Asterisk);
                return;
            }
            var deviceType = SelectedCategoryNode.DeviceType;
            var node = Model?.Categorys.FirstOrDefault(t => t.DeviceType == deviceType);
            if (node == null) return;
            // Confirming on a root node empties the category's tag list, but the category object
            // itself stays in Model.Categorys.
            if(SelectedCategoryNode.NodeType == NodeType.Root)
            {
                // The confirmation text names the port kind: Serial gives the serial-port text,
                // and any other type gives the network-port text.
                if (
                    MessageService.Show(
                        ReceiptMessage(SelectedCategoryNode.DeviceType == HmiDeviceType.Serial ? SerialPort() : NetworkPort()),
                        Warning(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk) ==
                    System.Windows.MessageBoxResult.Yes)
                {
                    //删除节点
                    node.Tags.Clear();
                    RefreshTreeNodes();
                }
                return;
            }
            // A child node stands for one tag. Confirming removes only that tag from its category.
            if(SelectedCategoryNode.NodeType == NodeType.Child)
            {
                if (
                    MessageService.Show(DeleteLable(),
                        Title(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk) ==
                    System.Windows.MessageBoxResult.Yes)
                {
                    var deviceId = SelectedCategoryNode.DeviceId;
                    // AddDevice refuses duplicate ids, so this finds the one tag for the node.
                    // First throws if the tag is no longer present.
                    var item = node.Tags.First(t => t.DeviceId == deviceId);
                    node.Tags.Remove(item);
                    RefreshTreeNodes();
                }
                return;
            }
        }

        public bool CanSave
        {
            get
            {
                // Reads the model's validity. Model is set in OnInitialize.
                return Model.IsValid;
            }
        }

        /// <summary>
        /// Returns without saving when Model.Valid() is false. Otherwise it writes the file inside
        /// a wait dialog and then closes with a true result.
        /// </summary>
        public void Save()
        {
            if (!Model.Valid()) return;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
            {
                monitor.Progress = double.NaN;
                // The library file always lives at HMI\System\DeviceTagLibrary.cfg relative to the
                // project directory.
                var path = System.IO.Path.Combine((string)_hmiProject.ProjectInformation.ProjectDirectory, "HMI\\System\\DeviceTagLibrary.cfg");
                Model.Data.Save(path);
                // Called after the file is written, and given the project directory rather than
                // the in-memory model.
                _hmiProject.Services.DeviceTagLibraryService.UpdateDeviceTagLibraryData(_hmiProject.ProjectInformation.ProjectDirectory);
            }            
            TryClose(true);
        }

        /// <summary>
        /// Closes with a false result and writes nothing to disk.
        /// </summary>
        public void Cancel()
        {
            TryClose(false);
        }

        public static string Message()
        {
            return StringParser.Parse("${res:FenviDor.HMI.HMISetting.Message}");
        }

        public static string DeviceLibrary()
        {
            return StringParser.Parse("${res:FenviDor.HMI.DeviceTag.DeviceLibrary}");
        }

        public static string AddDeviceLibraryMessage()
        {
            return StringParser.Parse("${res:FenviDor.HMI.DeviceTag.AddDeviceLibraryMessage}");
        }

        public static string SerialPort()
        {
            return StringParser.Parse("${res:FenviDor.HMIWizard.SerialPort}");
        }

        public static string NetworkPort()
        {
            return StringParser.Parse("${res:FenviDor.HMIWizard.NetworkPort}");
        }

        public static string Warning()
        {
            return StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}");
        }

        public static string DeleteLable()
        {
            return StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.DeleteDeviceLable}");
        }

        public static string ReceiptMessage(string type)
        {
            // The resource text is formatted with type as its argument, so the message names the
            // serial or network port kind.
            return StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.DeleteNodeLable}").FormatWith(type);
        }
    }
}
