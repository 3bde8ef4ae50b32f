/*
 * Presents one device's data type categories as a tree and shows a DataTypeDataViewModel for the
 * selected data type. InitTreeNode must run after Model is set, because selection, menus and edits
 * all rely on the rebuilt DataCategoryNodes. Each edit (adding, renaming or deleting a category,
 * adding or deleting a data type) changes Model.Children directly and then rebuilds the whole
 * tree. Tree nodes are matched to model items by Name through First, so a name with no match
 * throws InvalidOperationException. Renaming and deleting a category publish a
 * DataCategoryNameChangedMessage so that other parts of the program can follow the change.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using Caliburn.Micro;
using Torvoto.Core;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Services;
using FenviDor.Hmi.Models.DeviceTag;

namespace FenviDor.Hmi.DeviceTag
{
    public class DataTypeViewModel : ConductorWithModel<object, DeviceTagInfo>, IModelHost
    {
        #region ioc
        private readonly IDependencyResolver _resolver;
        private readonly IStringParser _stringParser;
        private readonly IHmiProject _project;
        private readonly IWindowManager _windowManager;
        private readonly Torvoto.Services.IEventAggregator _eventAggregator;
        #endregion

        #region Ctor

        /// <summary>
        /// Stores the injected services. A null resolver, project, window manager or event
        /// aggregator throws ArgumentNullException.
        /// </summary>
        public DataTypeViewModel ( [NotNull] IDependencyResolver resolver, [NotNull] IStringParser stringParser, [NotNull] IHmiProject project, [NotNull] IWindowManager windowManager, [NotNull] Torvoto.Services.IEventAggregator eventAggregator )
        {
            if ( resolver == null )
                throw new ArgumentNullException ( "resolver" );

            _resolver = resolver;

            _stringParser = stringParser;

            if ( project == null )
                throw new ArgumentNullException ( "project" );
            _project = project;

            if ( windowManager == null )
                throw new ArgumentNullException ( "windowManager" );
            _windowManager = windowManager;

            if ( eventAggregator == null )
                throw new ArgumentNullException ( "eventAggregator" );
            _eventAggregator = eventAggregator;
        }
        #endregion


        #region Initialize

        protected override void OnInitialize ()
        {
            base.OnInitialize ();
            // 編集画面ではないけれど念のためパース
            DisplayName = _stringParser.Parse ( "${res:数据类型}" );
        }

        // 重載Conductor的取得物件方法
        object IModelHost.Model
        {
            // Explicit IModelHost implementation that hands out the typed Model as object, for
            // hosts that do not know DeviceTagInfo.
            get { return Model; }
        }


        /// <summary>
        /// 数据类型树
        /// </summary>
        private DataTypeCategoryNode _dataTypecategoryNodes;
        public DataTypeCategoryNode DataCategoryNodes
        {
            get { return _dataTypecategoryNodes; }
            set
            {
                // Compares references, so assigning the same tree again raises no change
                // notification.
                if ( value == _dataTypecategoryNodes )
                    return;
                _dataTypecategoryNodes = value;
                NotifyOfPropertyChange ( ( ) => DataCategoryNodes );
            }
        }

        public void InitTreeNode ()
        {
            // Builds a new root every time instead of patching the old tree, so the binding sees a
            // new object. Nodes held from the previous tree no longer belong to it. With a null
            // Model the tree is an empty root.
            DataCategoryNodes = new DataTypeCategoryNode ();
            if (Model != null)
            {
                DataCategoryNodes.BuildNode ( Model, _project );
            }
        }
        #endregion

		#region 选择树节点
		private DataTypeCategoryNode _selectedNode;
        public DataTypeCategoryNode SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                if ( value == _selectedNode )
                    return;
                _selectedNode = value;
                NotifyOfPropertyChange ( ( ) => SelectedNode );
            }
        }

        private bool _canAddDataType;
        /// <summary>
        /// Its enabled state is recomputed on every selection in SelectedItemChanged and turned off
        /// right after AddDataType adds an entry.
        /// </summary>
        public bool CanAddDataType
        {
            get { return _canAddDataType; }
            set
            {
                if ( value == _canAddDataType )
                    return;
                _canAddDataType = value;
                NotifyOfPropertyChange ( ( ) => CanAddDataType );
            }
        }

        /// <summary>
        /// 添加右键菜单
        /// </summary>
        private void AddRightButton ()
        {
            // The menu is rebuilt on each selection, so it is cleared first to keep entries from
            // piling up on repeated clicks.
            SelectedNode.ContextMenu.Clear ();
            // A non-predefined root (category) node gets rename, delete and add-data-type entries.
            // Predefined nodes of either kind get an empty menu.
            if ( SelectedNode.NodeType == NodeType.Root && !SelectedNode.IsPreDefined )
            {
                SelectedNode.ContextMenu.Add ( new MenuNode
                {
                    Action = UpdateCategory,
                    Caption = _stringParser.Parse ( "${res:DeviceTag_UpdateCategory}" )
                } );

                SelectedNode.ContextMenu.Add ( new MenuNode
                {
                    Action = DeleteCategory,
                    Caption = _stringParser.Parse ( "${res:DeviceTag_DeleteCategory}" )
                } );

                SelectedNode.ContextMenu.Add ( new MenuNode
                {
                    Action = AddDataType,
                    Caption = _stringParser.Parse ( "${res:DeviceTag_AddDataGroup}" )
                } );

            }
            // A non-predefined child (data type) node can only be deleted.
            if ( SelectedNode.NodeType == NodeType.Child && !SelectedNode.IsPreDefined )
            {
                SelectedNode.ContextMenu.Add ( new MenuNode
                {
                    Action = DeleteDataGroups,
                    Caption = _stringParser.Parse ( "${res:DeviceTag_DeleteDataGroup}" )
                } );
            }
        }



        /// <summary>
        /// 删除右键菜单下的字典组
        /// </summary>
        private void DeleteDataGroups ()
        {
            var parent = SelectedNode.Parent;
            // The category is looked up before the question is asked, so a parent name with no
            // matching category throws before any dialog appears.
            var dataCategory = Model.Children.First ( t => t.Name == parent.Name );
            if(MessageService.AskQuestion(_stringParser.Parse("${res:DeviceTag_DeleteDataGroupHint}"),_stringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}")))
            {
                var dataType =  dataCategory.DataTypes.First ( t => t.Name == SelectedNode.Name );
                dataCategory.DataTypes.Remove ( dataType );
                // Rebuilding drops the removed type from the tree, and the old SelectedNode no
                // longer belongs to the new tree.
                InitTreeNode ();
            }
            
        }

        /// <summary>
        /// 删除右键菜单下的
        /// </summary>
        private void DeleteCategory ()
        {
            var result = MessageService.AskQuestion ( _stringParser.Parse ("${res:DeviceTag_DeleteCategoryHint}"),_stringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
            // Only OldCategoryName is filled in, so subscribers get NewCategoryName at its default
            // value for a deletion.
            var message = new DataCategoryNameChangedMessage () {OldCategoryName = SelectedNode.Name};
            if(result )
            {
                var category = Model.Children.First ( t => t.Name == SelectedNode.Name );
                Model.Children.Remove ( category );
                // The tree is rebuilt before publishing, so subscribers see the category already
                // gone.
                InitTreeNode ();
                _eventAggregator.Publish ( message );
            }
        }

        /// <summary>
        /// 更新右键菜单下的组名
        /// </summary>
        private void UpdateCategory ()
        {
            // Renaming uses the add-category dialog with a fresh AddDataTypeCategoryInfo for this
            // DeviceId. CheckRules runs before the dialog opens, so any validation errors show as
            // soon as it appears.
            var newAddDataTypeCategoryViewModel = _resolver.Resolve<AddDataTypeCategoryViewModel> ();
            var newAddDataTypeCategoryInfo = new AddDataTypeCategoryInfo ( Model.DeviceId );
            newAddDataTypeCategoryViewModel.Model = newAddDataTypeCategoryInfo;
            newAddDataTypeCategoryInfo.CheckRules ();
            // The old name is captured before the dialog, while SelectedNode still names the
            // category to be renamed.
            var message = new DataCategoryNameChangedMessage () { OldCategoryName = SelectedNode.Name };
            var result = _windowManager.ShowDialog ( newAddDataTypeCategoryViewModel, null, WindowManagerSettings.DefaultShowDialogSettings );
            // ShowDialog returns bool?, so a false or null result both leave the model unchanged.
            if ( result == true )
            {
                var category = Model.Children.First ( t => t.Name == SelectedNode.Name );
                // Renames the existing category object in place, so its data types stay attached.
                category.Name = newAddDataTypeCategoryInfo.Name;
                InitTreeNode ();
                message.NewCategoryName = category.Name;
                _eventAggregator.Publish ( message );
            }
        }

        /// <summary>
        /// 数据类型树结构点击事件
        /// </summary>
        /// <param name="node"></param>
        public void SelectedItemChanged ( DataTypeCategoryNode node )
        {
            // A null node still clears SelectedNode but leaves the menu, the active item and
            // CanAddDataType as they were.
            SelectedNode = node;//当前选中的节点
            if ( node == null )
                return;
            AddRightButton ();//增加右键菜单
            if ( node.NodeType == NodeType.Child )
            {
                var newViewModel = new DataTypeDataViewModel ( _stringParser,_project,_windowManager);
                if ( Model == null )
                {
                    ActivateItem ( null );
                    return;
                }
                // Finds the category by the parent node's name, then the data type inside it by
                // the node's own name.
                var newDataTypeInfo = Model.Children.First ( t => t.Name.Equals ( node.Parent.Name)).DataTypes.First ( t=>t.Name.Equals(node.Name));
                newViewModel.Model = newDataTypeInfo;
                ActivateItem ( newViewModel );
            }
            else
            {
                // Root nodes clear the detail pane.
                ActivateItem ( null );
            }

            // Enabled only when the selected node's name matches a category and every category is
            // currently valid.
            CanAddDataType = Model.Children.Any(t => t.Name == SelectedNode.Name)&&Model.Children.All ( t => t.IsValid );
        }

        #endregion

        #region 增加数据类型组、增加数据类型
        /// <summary>
        /// 根元素右键菜单下添加组
        /// </summary>
        public void AddDataCategory ()
        {
            // A new category is created only when the dialog returns true. It is built from a DTO
            // with an empty DataTypes list, appended to Model.Children, and followed by a tree
            // rebuild. Unlike a rename, nothing is published.
            var newAddDataTypeCategoryViewModel = _resolver.Resolve<AddDataTypeCategoryViewModel> ();
            var newAddDataTypeCategoryInfo = new AddDataTypeCategoryInfo ( Model.DeviceId );
            newAddDataTypeCategoryViewModel.Model = newAddDataTypeCategoryInfo;
            newAddDataTypeCategoryInfo.CheckRules ();

            var result = _windowManager.ShowDialog ( newAddDataTypeCategoryViewModel, null, WindowManagerSettings.DefaultShowDialogSettings );
            if ( result == true )
            {
                var dataTypeCategoryInfo = _resolver.Resolve<DataTypeCategoryInfo>().Load ( new DataTypeCategoryData ( new FenviDor.DeviceTag.DataTypeCategoryDataDto()
				{
					Name = newAddDataTypeCategoryViewModel.Model.Name,
					DataTypes = new System.Collections.Generic.List<FenviDor.DeviceTag.DataTypeDataDto>()
				} ) );
                
                Model.Children.Add ( dataTypeCategoryInfo );
                InitTreeNode ();
            }
        }

        /// <summary>
        /// 右键菜单下增加数据类型
        /// </summary>
        public void AddDataType ()
        {
            const string selctCategory = "${res:FenviDor.Hmi.DeviceTag.SelectNode}";
            const string hint = "${res:FenviDor.HMIControls.AddressLabel.Tip}";

            // A data type can only be added under a selected root node. In any other case an
            // informational message box is shown and nothing changes.
            if ( SelectedNode == null || SelectedNode.NodeType == NodeType.Child )
            {
                Torvoto.Presentation.Services.MessageService.Show ( StringParser.Parse ( selctCategory ), StringParser.Parse ( hint ), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.OK, false );
                return;
            }

            // Stays off until the next selection recomputes it, so a second blank type cannot be
            // added at once.
            CanAddDataType = false;
            // The blank DataTypeInfo is added to the selected category and opened in the editor
            // without rebuilding the tree. It shows up in the tree when a Name change reaches
            // ModelOnChildChanged.
            var newDataTypeInfo = _resolver.Resolve<DataTypeInfo>().Load ( new DataTypeData () );
            Model.Children.First ( t => t.Name == SelectedNode.Name ).DataTypes.Add ( newDataTypeInfo );
            var nextViewModel = new DataTypeDataViewModel ( _stringParser, _project, _windowManager );
            nextViewModel.Model = newDataTypeInfo;
            ActivateItem ( nextViewModel );
            // Rules run after activation so the editor shows the new type's validation errors
            // right away.
            newDataTypeInfo.CheckRules ();

        }

        #endregion

        #region CanEdit
        /// <summary>
        /// Starts true and from then on follows the validity of the last renamed data type.
        /// </summary>
        private bool _canEdit = true;
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                if ( value == _canEdit )
                    return;
                _canEdit = value;
                NotifyOfPropertyChange ( ( ) => CanEdit );
            }
        }

        /// <summary>
        /// Reacts only to Name changes on DataTypeInfo children: CanEdit follows that type's
        /// validity and the tree is rebuilt so the new name appears. All other child changes are
        /// handled only by the base class.
        /// </summary>
        protected override void ModelOnChildChanged ( object sender, Csla.Core.ChildChangedEventArgs e )
        {
            base.ModelOnChildChanged ( sender, e );
            var dataTypeInfo = e.ChildObject as DataTypeInfo;

            if ( dataTypeInfo != null )
            {
                if ( e.PropertyChangedArgs.PropertyName == DataTypeInfo.NameProperty.Name )
                {
                    CanEdit = dataTypeInfo.IsValid;
                    InitTreeNode ();
                }
            }
        }

        public void Close()
        {
            // Closes this screen with a dialog result of true.
            TryClose ( true );
        }

        #endregion
    }
}
