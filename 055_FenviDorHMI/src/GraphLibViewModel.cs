/*
 * Drives the graph library dialog, which has three parts: a category tree, a list of shapes for
 * the selected category, and the graphs and statuses of the selected shape. Selection flows in one
 * direction. GraphTreeNodeSelected sets the category node, filters its child list and picks a
 * shape. GraphShapeSelected then picks that shape's first graph, and GraphSelected picks the
 * graph's first status. Each Current* setter raises notifications for the Can* guard properties,
 * which Caliburn.Micro pairs with the action methods of the same name, so command availability
 * follows the selection. Commands that change the library edit the GraphCategory model, save the
 * parent, and then repeat the change in the GraphTreeNode tree at the same index.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Csla;
using ICSharpCode.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.View;
using Caliburn.Micro;
using System.Collections.Generic;
using FenviDor.HMI.Window;
using MessageService = Torvoto.Presentation.Services.MessageService;
using IChild = Torvoto.Core.IChild;

namespace FenviDor.HMI
{
    /// <summary>
    /// The view model for the library dialog. Its Model is the GraphLib of the current project,
    /// passed to the base class. The category tree is built from that model in the constructor.
    /// </summary>
    public class GraphLibViewModel : ScreenBase<GraphLibInfo>
    {
        /// <summary>
        /// When true, it turns off most editing guards: add, rename and delete for categories and
        /// graphs, edit, add graph, import folder and export folder.
        /// CanImportToCurrentProjectCategory, CanAddToFavoritesCategory and CanSelectAndExit do not
        /// read it.
        /// </summary>
        private readonly bool _isReadOnly;
        private readonly IGraphLibraryViewService _graphLibraryViewService;
        /// <summary>
        /// Only IsGraphicsLibraryAdmin is read from it, in CanEditGraph, where it lets graphs
        /// outside the current project be edited.
        /// </summary>
        private readonly IGraphicsLibraryOptions _graphicsLibraryOptions;

        /// <summary>
        /// Static, so the folder last picked in the import or export folder dialog is shared by
        /// every instance of this dialog for the life of the process.
        /// </summary>
        private static string _currentWorkingFolder;

        /// <summary>
        /// Opens the dialog with GraphLibraryDialogType.All. It can optionally preselect a system
        /// sub-category whose text contains defaultGraphCategory.
        /// </summary>
        public GraphLibViewModel(bool isReadOnly, string defaultGraphCategory = null) : this(isReadOnly, GraphLibraryDialogType.All, defaultGraphCategory) { }

        /// <summary>
        /// Resolves the library view service from the Torvoto IoC container and takes the options
        /// from HmiServices, then delegates to the main constructor.
        /// </summary>
        public GraphLibViewModel(bool isReadOnly, GraphLibraryDialogType graphLibraryDialogType, string defaultGraphCategory = null)
            : this(isReadOnly, graphLibraryDialogType, Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryViewService>(), HmiServices.GraphicsLibraryOptions, defaultGraphCategory)
        {

        }

        public GraphLibViewModel(bool isReadOnly, GraphLibraryDialogType graphLibraryDialogType, [NotNull]IGraphLibraryViewService graphLibraryViewService, [NotNull]IGraphicsLibraryOptions graphicsLibraryOptions, string defaultGraphCategory)
            : base(FsProjectService.CurrentProject.GraphLib, true, false, true, false)
        {
            // Both dependencies are used later without null checks, in RenameGraph, DeleteGraph
            // and CanEditGraph, so they are rejected here.
            if (graphLibraryViewService == null) { throw new ArgumentNullException("graphLibraryViewService"); }
            if (graphicsLibraryOptions == null) { throw new ArgumentNullException("graphicsLibraryOptions"); }

            _graphLibraryViewService = graphLibraryViewService;
            _graphicsLibraryOptions = graphicsLibraryOptions;
            _isReadOnly = isReadOnly;

            // The title comes from a resource key through StringParser, so it follows the UI
            // language.
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_Title}");

            // The fourth child of the root category, at index 3, holds the custom category. A
            // fresh one replaces whatever is in that slot on every open. When the root has exactly
            // three children, Add places it at index 3 as well.
            if (Model.RootGraphCategory.ChildCategories.Count > 3)
            {
                Model.RootGraphCategory.ChildCategories[3] = GraphCategory.GetCustomCategory();
            }
            else
            {
                Model.RootGraphCategory.ChildCategories.Add(GraphCategory.GetCustomCategory());
            }
            // The tree must exist before FavoritesCategoryNode is read below, because that
            // property looks for its node among RootCategoryNode's children the first time it is
            // read.
            RootCategoryNode = GraphTreeNode.GetGraphTreeNode(Model.RootGraphCategory, graphLibraryDialogType);

            if (string.IsNullOrEmpty(defaultGraphCategory))
            {
                // With no requested category, the Favorites node starts selected.
                FavoritesCategoryNode.IsSelected = true;
            }
            else//根据资源ID查找图元分类，然后选定相应的图元
            {
                // Searches only the sub-categories under tree children whose type is Root, which
                // are the system library nodes. It uses a case-sensitive substring match on Text,
                // so a request of "Pump" would match a category whose text is "Pumps". The first
                // match in tree order wins.
                GraphTreeNode gNode = RootCategoryNode.Children.Cast<GraphTreeNode>().Where(childNode => childNode.Model.Type == GraphCategoryType.Root)
                              .SelectMany(childNode => childNode.Children, (childNode, subChild) => subChild)
                                                          .Cast<GraphTreeNode>().FirstOrDefault(subNode => subNode.Model.Text.Contains(defaultGraphCategory));
                // If nothing matches, no node is selected and the shape and graph lists stay
                // empty.
                if (gNode != null)
                {
                    gNode.IsSelected = true;
                    CurrentCategoryNode = gNode;
                    // Calling this directly fills the shape and graph selection now, rather than
                    // waiting for the view to react to IsSelected.
                    GraphTreeNodeSelected(gNode);
                }
            }
        }

        /// <summary>
        /// The parameterless form gives an editable dialog of type All with no preselected
        /// category.
        /// </summary>
        public GraphLibViewModel() : this(false) { }


        private void GraphTreeNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The value is true only while both the system node and the Favorites node are
            // expanded. It is recomputed on any property change of either node, not only on
            // IsExpanded.
            IsAllExpanded = SystemCategoryNode.IsExpanded && FavoritesCategoryNode.IsExpanded;
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // The handlers are attached while the view is open and detached in OnViewClosed, so
            // each open and close pair adds exactly one subscription and removes it again.
            SystemCategoryNode.PropertyChanged += GraphTreeNode_PropertyChanged;
            FavoritesCategoryNode.PropertyChanged += GraphTreeNode_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            SystemCategoryNode.PropertyChanged -= GraphTreeNode_PropertyChanged;
            FavoritesCategoryNode.PropertyChanged -= GraphTreeNode_PropertyChanged;

            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new GraphLibView();
        }

        private GraphTreeNode _rootCategoryNode;
        public GraphTreeNode RootCategoryNode
        {
            get { return _rootCategoryNode; }
            set
            {
                _rootCategoryNode = value;
                NotifyOfPropertyChange(() => RootCategoryNode);
            }
        }

        private GraphTreeNode _currentCategoryNode;
        public GraphTreeNode CurrentCategoryNode
        {
            get { return _currentCategoryNode; }
            set
            {
                _currentCategoryNode = value;
                NotifyOfPropertyChange(() => CurrentCategoryNode);
                // Each of these guards reads CurrentCategoryNode, so the buttons bound to them
                // re-evaluate whenever the selected tree node changes.
                NotifyOfPropertyChange(() => CanAddCategroy);
                NotifyOfPropertyChange(() => CanRenameCategroyT);
                NotifyOfPropertyChange(() => CanDeleteCategroyT);
                NotifyOfPropertyChange(() => CanImportToCurrentProjectCategory);
                NotifyOfPropertyChange(() => CanAddToFavoritesCategory);
                NotifyOfPropertyChange(() => CanAddGraph);
            }
        }

        /// <summary>
        /// The value -1 means no shape is selected. GraphTreeNodeSelected uses -1 to decide whether
        /// to pick the first shape itself.
        /// </summary>
        private int _currentShapeIndex = -1;
        private GraphCategory _currentShape;
        public GraphCategory CurrentShape
        {
            get { return _currentShape; }
            set
            {
                _currentShape = value;
                NotifyOfPropertyChange(() => CurrentShape);
                // Only the list-side rename and delete guards depend on the selected shape. The
                // tree-side guards depend on CurrentCategoryNode.
                NotifyOfPropertyChange(() => CanRenameCategroyL);
                NotifyOfPropertyChange(() => CanDeleteCategroyL);
            }
        }

        public int CurrentShapeIndex
        {
            get { return _currentShapeIndex; }
            set
            {
                _currentShapeIndex = value;
                NotifyOfPropertyChange(() => CurrentShapeIndex);
            }
        }

        private GraphInfo _currentGraph;
        public GraphInfo CurrentGraph
        {
            get { return _currentGraph; }
            set
            {
                _currentGraph = value;
                NotifyOfPropertyChange(() => CurrentGraph);
                NotifyOfPropertyChange(() => CanRenameGraph);
                NotifyOfPropertyChange(() => CanDeleteGraph);
                NotifyOfPropertyChange(() => CanEditGraph);
                // The import, favorites and select guards all require a selected graph, so they
                // are refreshed here as well as when the category changes.
                NotifyOfPropertyChange(() => CanImportToCurrentProjectCategory);
                NotifyOfPropertyChange(() => CanAddToFavoritesCategory);
                NotifyOfPropertyChange(() => CanSelectAndExit);
            }
        }

        private int _currentGraphIndex = -1;
        public int CurrentGraphIndex
        {
            get { return _currentGraphIndex; }
            set
            {
                _currentGraphIndex = value;
                NotifyOfPropertyChange(() => CurrentGraphIndex);
            }
        }

        private GraphStatusInfo _currentGraphStatus;
        public GraphStatusInfo CurrentGraphStatus
        {
            get { return _currentGraphStatus; }
            set
            {
                _currentGraphStatus = value;
                NotifyOfPropertyChange(() => CurrentGraphStatus);
            }
        }

        private int _currentGraphStatusIndex = -1;
        public int CurrentGraphStatusIndex
        {
            get { return _currentGraphStatusIndex; }
            set
            {
                _currentGraphStatusIndex = value;
                NotifyOfPropertyChange(() => CurrentGraphStatusIndex);
            }
        }

        /// <summary>
        /// Starts as true, to match a tree whose top-level nodes are shown expanded. It is kept in
        /// sync by GraphTreeNode_PropertyChanged.
        /// </summary>
        private bool _isAllExpanded = true;
        public bool IsAllExpanded
        {
            get { return _isAllExpanded; }
            set
            {
                _isAllExpanded = value;
                NotifyOfPropertyChange(() => IsAllExpanded);
            }
        }

        private bool _showSelectAndExit;
        public bool ShowSelectAndExit
        {
            get { return _showSelectAndExit; }
            set
            {
                _showSelectAndExit = value;
                NotifyOfPropertyChange(() => ShowSelectAndExit);
            }
        }

        /// <summary>
        /// The button for importing into the current project is hidden when the dialog is used to
        /// pick a graph. It only reads ShowSelectAndExit and raises no notification of its own.
        /// </summary>
        public bool ShowImportToCurrentProjectCategory { get { return !ShowSelectAndExit; } }

        /// <summary>
        /// This flag and CanChangeColor are the two filter switches that GraphTreeNodeSelected
        /// passes to SetFilter.
        /// </summary>
        private bool _isVector;
        public bool IsVector
        {
            get { return _isVector; }
            set
            {
                _isVector = value;
                NotifyOfPropertyChange(() => IsVector);
            }
        }

        private bool _canChangeColor;
        public bool CanChangeColor
        {
            get { return _canChangeColor; }
            set
            {
                _canChangeColor = value;
                NotifyOfPropertyChange(() => CanChangeColor);
            }
        }

        /// <summary>
        /// The shape index is picked in one of two ways. If no shape is selected (-1), the first
        /// shape is chosen, but only when the filtered default view of the new node's list is not
        /// empty. Otherwise the existing CurrentShapeIndex is reused as a position in the new
        /// node's ChildCategories. A null node, or a node with no children, passes null on, which
        /// clears the shape and graph.
        /// </summary>
        public void GraphTreeNodeSelected(GraphTreeNode node)
        {
            CurrentCategoryNode = node;
            GraphCategory category = null;
            if (CurrentCategoryNode != null)
            {
                // SetFilter may already call SelectFirstShape when no filter is active, so
                // CurrentShapeIndex can change before it is tested below.
                SetFilter(CurrentCategoryNode.Model.ChildCategories, IsVector, CanChangeColor);

                if (CurrentShapeIndex == -1)
                {
                    if (!CollectionViewSource.GetDefaultView(CurrentCategoryNode.Model.ChildCategories).IsEmpty)
                    {
                        SelectFirstShape();
                    }

                    if (CurrentShapeIndex > -1 && CurrentCategoryNode.Model.ChildCategories.Count > 0)
                    {
                        // The index refers to the unfiltered ChildCategories, not to the filtered
                        // view, so the picked shape can be one the filter hides.
                        category = CurrentCategoryNode.Model.ChildCategories[CurrentShapeIndex];
                    }
                }
                else if (CurrentCategoryNode.Model.ChildCategories.Count > 0)
                {
                    category = CurrentCategoryNode.Model.ChildCategories[CurrentShapeIndex];
                }
            }
            GraphShapeSelected(category);
        }

        /// <summary>
        /// Sets CurrentShapeIndex to the first child that is a shape, skipping sub-categories. For
        /// children [SystemSub, SystemShape, ProjectShape] it sets the index to 1. If there is no
        /// shape, the index is left as it was.
        /// </summary>
        private void SelectFirstShape()
        {
            for (int i = 0; i < CurrentCategoryNode.Model.ChildCategories.Count; i++)
            {
                GraphCategory category = CurrentCategoryNode.Model.ChildCategories[i];
                if (category.Type == GraphCategoryType.SystemShape || category.Type == GraphCategoryType.ProjectShape)
                {
                    CurrentShapeIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Handles activation of a sub-category item in the shape list by expanding the current
        /// tree node and selecting the child node whose Model is that same instance. Shapes and
        /// other category types are ignored.
        /// </summary>
        public void GraphCategorySelected(GraphCategory category)
        {
            if (category != null) //展开并选择特定的分类
            {
                if (category.Type == GraphCategoryType.SystemSub || category.Type == GraphCategoryType.FavoritesSub ||
                    category.Type == GraphCategoryType.CustomSub)
                {
                    // Only direct children of CurrentCategoryNode are searched, so the
                    // sub-category must belong to the node currently shown.
                    foreach (var child in CurrentCategoryNode.Children)
                    {
                        var childNode = child as GraphTreeNode;
                        if (childNode.Model == category)
                        {
                            CurrentCategoryNode.IsExpanded = true;
                            childNode.IsSelected = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only shape categories carry graphs. A sub-category, or a shape with no graphs, passes
        /// null to GraphSelected, which clears CurrentGraph and with it the graph-based guards.
        /// </summary>
        public void GraphShapeSelected(GraphCategory shape)
        {
            CurrentShape = shape;
            GraphInfo graph = null;
            if (CurrentShape != null)
            {
                if (CurrentShape.Type == GraphCategoryType.SystemShape || CurrentShape.Type == GraphCategoryType.ProjectShape)
                {
                    if (CurrentShape.Graphs.Count > 0)
                    {
                        CurrentGraphIndex = 0;
                        graph = CurrentShape.Graphs[0];
                    }
                }
            }
            GraphSelected(graph);
        }

        /// <summary>
        /// Picks the first status of the graph. When the graph is null or has no statuses, the
        /// status and its index are not assigned here.
        /// </summary>
        public void GraphSelected(GraphInfo graph)
        {
            CurrentGraph = graph;
            if (CurrentGraph != null && CurrentGraph.GraphStatuses.Count > 0)
            {
                CurrentGraphStatusIndex = 0;
                CurrentGraphStatus = CurrentGraph.GraphStatuses[0];
            }
        }

        /// <summary>
        /// Reads IsAllExpanded before changing anything, then sets every top-level node to the
        /// opposite state. If all nodes are expanded (true), each collapses. The node change events
        /// then make GraphTreeNode_PropertyChanged recompute IsAllExpanded as false.
        /// </summary>
        public void CollapseExpandGraphTree()
        {
            bool isExpand = IsAllExpanded;
            foreach (var child in RootCategoryNode.Children)
            {
                var childNode = child as GraphTreeNode;
                childNode.IsExpanded = !isExpand;
            }
        }

        /// <summary>
        /// Works on the default collection view that WPF shares for this collection, so every
        /// control bound to ChildCategories sees the same filter.
        /// </summary>
        public void SetFilter(object itemsSource, bool isVector, bool canChangeColor)
        {
            var view = CollectionViewSource.GetDefaultView(itemsSource);
            if (view != null)
            {
                if (!isVector && !canChangeColor) //没有过滤项
                {
                    view.Filter = null;
                    // With the filter removed, the first shape is selected again by its position
                    // in the full list.
                    SelectFirstShape();
                }
                else //有过滤项
                {
                    view.Filter = item =>
                    {
                        bool result = true;
                        // Items that are not shapes, such as sub-categories, always pass, so
                        // folders stay visible under any filter.
                        if (item is GraphCategory)
                        {
                            GraphCategory category = item as GraphCategory;
                            if (category.Type == GraphCategoryType.ProjectShape ||
                                category.Type == GraphCategoryType.SystemShape)
                            {
                                // Only colour-changeable shapes pass here. The next branch keeps
                                // only vector shapes, and the last branch, reached when both flags
                                // are set, requires both properties.
                                if (!isVector & canChangeColor) //过滤指示图元
                                {
                                    result = category.CanChangeColor;
                                }
                                else if (isVector && !canChangeColor) //过滤变色图元
                                {
                                    result = category.IsVector;
                                }
                                else //过滤变色符号和指示符号
                                {
                                    result = category.IsVector && category.CanChangeColor;
                                }
                            }
                        }
                        return result;
                    };
                }
            }
        }

        /// <summary>
        /// Creates a new Favorites sub-folder under the selected Favorites node. The category
        /// object is built before the dialog with an empty name for the user to fill in. If the
        /// dialog is cancelled it is simply dropped, and nothing is written.
        /// </summary>
        public void AddCategroy()
        {
            GraphCategory parentCategory = CurrentCategoryNode.Model;
            GraphCategory newCategory = GraphCategory.CreateFavoritesSubCategory(parentCategory.Dir, string.Empty);
            var vm = new CreateGraphCategoryViewModel(newCategory, false);
            var result = IoC.Get<IWindowManager>().ShowDialog(vm);

            if (result == true)
            {
                // The directory is created before the category is added to the parent and saved,
                // so the saved parent never lists a sub-category without its folder.
                newCategory.AddCategroyDir();

                int index = GraphCategory.GetChildCategoryIndex(parentCategory, newCategory); //根据新的分类返回在父分类中的索引
                // The same index is used for the model list and the tree node, which keeps the two
                // child orders aligned.
                parentCategory.ChildCategories.Insert(index, newCategory);
                parentCategory.Save();

                GraphTreeNode newTreeNode = GraphTreeNode.GetGraphTreeNode(newCategory);
                CurrentCategoryNode.InsertChild(index, newTreeNode);
                CurrentCategoryNode.IsExpanded = true;
                newTreeNode.IsSelected = true;
            }
        }

        /// <summary>
        /// Sub-folders can only be added directly under the Favorites node, not under a Favorites
        /// sub-folder.
        /// </summary>
        public bool CanAddCategroy
        {
            get
            {
                return !_isReadOnly
                    && CurrentCategoryNode != null
                    && CurrentCategoryNode.Model != null
                    && CurrentCategoryNode.Model.Type == GraphCategoryType.Favorites;
            }
        }

        /// <summary>
        /// Shared by the tree-side and list-side rename commands. If the directory rename fails,
        /// neither the model list nor the tree is changed.
        /// </summary>
        private void RenameCategroy(GraphCategory currentCategory)
        {
            var vm = new CreateGraphCategoryViewModel(currentCategory, true);
            var result = IoC.Get<IWindowManager>().ShowDialog(vm);

            if (result == true)
            {
                if (currentCategory.RenameCategroyDir())
                {
                    GraphCategory parentCategory = currentCategory.ParentCategory;
                    // The category is removed before its new sorted position is computed, so the
                    // index is found among the remaining siblings and can then be used for
                    // insertion in both lists.
                    parentCategory.ChildCategories.Remove(currentCategory);
                    int index = GraphCategory.GetChildCategoryIndex(parentCategory, currentCategory);
                    parentCategory.ChildCategories.Insert(index, currentCategory);
                    parentCategory.Save();

                    // The tree update acts on the node of the renamed category. When the rename
                    // comes from the shape list (RenameCategroyL), that node is a child of
                    // CurrentCategoryNode.
                    GraphTreeNode currentTreeNode = CurrentCategoryNode.Model == currentCategory ? CurrentCategoryNode
                        : CurrentCategoryNode.Children.OfType<GraphTreeNode>().FirstOrDefault(node => node.Model == currentCategory);
                    currentTreeNode.Name = currentCategory.Name;

                    // The node is moved within its own parent tree node, at the index used for the
                    // model. It is then reselected so the selection follows the renamed item.
                    GraphTreeNode parentTreeNode = currentTreeNode.Parent as GraphTreeNode;
                    parentTreeNode.RemoveChild(currentTreeNode);
                    parentTreeNode.InsertChild(index, currentTreeNode);
                    parentTreeNode.IsExpanded = true;
                    currentTreeNode.IsSelected = true;
                }
            }
        }

        public void RenameCategroyT()
        {
            // Renames the category of the selected tree node.
            RenameCategroy(CurrentCategoryNode.Model);
        }

        /// <summary>
        /// Only Favorites sub-folders and Custom sub-folders can be renamed or deleted. Top-level
        /// and system categories cannot.
        /// </summary>
        public bool CanRenameCategroyT
        {
            get
            {
                return !_isReadOnly
                    && CurrentCategoryNode != null
                    && CurrentCategoryNode.Model != null
                    && (CurrentCategoryNode.Model.Type == GraphCategoryType.FavoritesSub ||
                        CurrentCategoryNode.Model.Type == GraphCategoryType.CustomSub);
            }
        }

        public void RenameCategroyL()
        {
            // Renames CurrentShape, the item selected in the shape list, which must be a
            // sub-folder for the guard to allow it.
            RenameCategroy(CurrentShape);
        }

        public bool CanRenameCategroyL
        {
            get
            {
                return !_isReadOnly
                    && CurrentShape != null &&
                     (CurrentShape.Type == GraphCategoryType.FavoritesSub ||
                        CurrentShape.Type == GraphCategoryType.CustomSub);
            }
        }

        /// <summary>
        /// Shared by the tree-side and list-side delete commands. The confirmation defaults to No.
        /// A warning naming the category is put in front of it when the category still has child
        /// categories.
        /// </summary>
        public bool DeleteCategroy(GraphCategory currentCategory)
        {
            StringBuilder deleteMessageStringBuilder = new StringBuilder();
            if (currentCategory.ChildCategories.Count > 0)
            {
                deleteMessageStringBuilder.Append(string.Format(StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_NotEmptyCategroy}"), currentCategory.Name));
            }
            deleteMessageStringBuilder.Append(StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_DeleteCategroy}"));

            if (MessageService.Show(deleteMessageStringBuilder.ToString(), StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // The folder is deleted first, then the category is removed from its parent and
                // the parent is saved.
                currentCategory.DeleteCategroyDir();

                GraphCategory parentCategory = currentCategory.ParentCategory;
                parentCategory.ChildCategories.Remove(currentCategory);
                parentCategory.Save();

                GraphTreeNode curTreeNode = CurrentCategoryNode;
                // If the current node has the same type as the deleted category, the deletion came
                // from the tree and the node itself is removed, leaving its parent selected.
                // Otherwise the deleted item was a sub-folder in the current node's list, and its
                // child node is found by Name.
                if (curTreeNode.Model.Type == currentCategory.Type)
                {
                    curTreeNode = curTreeNode.Parent as GraphTreeNode;
                    curTreeNode.RemoveChild(CurrentCategoryNode);
                }
                else
                {
                    foreach (IChild child in CurrentCategoryNode.Children)
                    {
                        var childNode = child as GraphTreeNode;
                        if (childNode != null && childNode.Model.Name == currentCategory.Name)
                        {
                            curTreeNode.RemoveChild(childNode);
                            break;
                        }
                    }
                }
                // Selecting the remaining node refreshes the shape list through the tree's
                // selection handling.
                curTreeNode.IsSelected = true;
            }
            return false;
        }

        public void DeleteCategroyT()
        {
            DeleteCategroy(CurrentCategoryNode.Model);
        }

        public bool CanDeleteCategroyT
        {
            get
            {
                return !_isReadOnly
                    && CurrentCategoryNode != null
                    && CurrentCategoryNode.Model != null
                    && (CurrentCategoryNode.Model.Type == GraphCategoryType.FavoritesSub ||
                        CurrentCategoryNode.Model.Type == GraphCategoryType.CustomSub);
            }
        }

        public void DeleteCategroyL()
        {
            DeleteCategroy(CurrentShape);
        }

        public bool CanDeleteCategroyL
        {
            get
            {
                return !_isReadOnly
                    && CurrentShape != null &&
                     (CurrentShape.Type == GraphCategoryType.FavoritesSub ||
                        CurrentShape.Type == GraphCategoryType.CustomSub);
            }
        }

        /// <summary>
        /// Creates a new graph in the current project category. The whole library dialog closes
        /// once the create dialog returns true.
        /// </summary>
        public void AddGraph()
        {
            CreateGraphViewModel model = new CreateGraphViewModel(CurrentProjectCategoryNode.Model);
            var result = IoC.Get<IWindowManager>().ShowDialog(model);
            if (true == result)
            {
                TryClose();
            }
        }

        /// <summary>
        /// Adding a graph is only offered while the current-project node is selected, even though
        /// the target node is looked up separately.
        /// </summary>
        public bool CanAddGraph
        {
            get
            {
                return !_isReadOnly
                       && CurrentCategoryNode != null
                       && CurrentCategoryNode.Model != null
                       && CurrentCategoryNode.Model.Type == GraphCategoryType.CurrentProject;
            }
        }

        /// <summary>
        /// A graph that is open in an editor cannot be renamed. Only a message is shown and nothing
        /// changes.
        /// </summary>
        public void RenameGraph()
        {
            if (_graphLibraryViewService.IsGraphOpened(CurrentGraph.Id))
            {
                MessageService.Show(StringParser.Parse("${res:GraphLibrary.RenameGraph.GraphAlreadyOpenedMessage}"));
            }
            else
            {
                // The rename dialog receives the first graph of the selected category and the
                // graph's current name.
                var vm = new RenameGraphViewModel(CurrentCategoryNode.Model.Graphs[0], CurrentGraph.Name);
                var result = IoC.Get<IWindowManager>().ShowDialog(vm);
                if (result == true)
                {
                    if (CurrentGraph.RenameGraph(vm.Model.Name))
                    {
                        GraphCategory currentShape = CurrentShape;
                        GraphCategory parentCategory = CurrentCategoryNode.Model;
                        // The new name can change the shape's sort position, so the shape is
                        // removed and reinserted at its computed index and the parent is saved.
                        // The index and CurrentShape are then assigned again so the list keeps the
                        // same shape selected.
                        parentCategory.ChildCategories.Remove(currentShape);
                        int index = GraphCategory.GetChildCategoryIndex(parentCategory, currentShape);
                        parentCategory.ChildCategories.Insert(index, currentShape);
                        parentCategory.Save();

                        CurrentShapeIndex = index;
                        CurrentShape = currentShape;
                    }
                }
            }
        }

        /// <summary>
        /// System categories are missing from this list, so system graphs cannot be renamed. The
        /// same rule applies in CanDeleteGraph.
        /// </summary>
        public bool CanRenameGraph
        {
            get
            {
                if (!_isReadOnly &&
                    CurrentCategoryNode != null &&
                    CurrentCategoryNode.Model != null &&
                    (CurrentCategoryNode.Model.Type == GraphCategoryType.Favorites ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.FavoritesSub ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.CurrentProject ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.Custom ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.CustomSub))
                {
                    return CurrentGraph != null;
                }
                return false;
            }
        }

        public bool DeleteGraph()
        {
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_DeleteGraph}"), StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // The Id is captured before deletion so that any editor showing this graph can
                // still be closed afterwards.
                Guid deletedGraphGuid = CurrentGraph.Id;
                int index = CurrentGraph.DeleteGraph();
                if (index > -1)
                {
                    // The value -1 from DeleteGraph skips reselection. Otherwise the shape that
                    // moved into the removed slot is selected. With five shapes, deleting index 2
                    // leaves four and selects the new index 2, while deleting index 4 makes the
                    // index equal the count and selects index 3 instead.
                    if (index < CurrentCategoryNode.Model.ChildCategories.Count)
                    {
                        CurrentShapeIndex = index;
                        CurrentShape = CurrentCategoryNode.Model.ChildCategories[index];
                    }
                    else if (index > 0 && index == CurrentCategoryNode.Model.ChildCategories.Count)
                    {
                        // If the list is now empty, the index is 0 and this branch is skipped.
                        var category = CurrentCategoryNode.Model.ChildCategories[index - 1];
                        // The previous item is only selected if it is a project shape, not a
                        // sub-folder.
                        if (category.Type == GraphCategoryType.ProjectShape)
                        {
                            CurrentShapeIndex = index - 1;
                            CurrentShape = category;
                        }
                    }
                }
                // Editors are asked to close the deleted graph whether or not an index came back.
                _graphLibraryViewService.CloseGraph(deletedGraphGuid);
            }
            return false;
        }

        public bool CanDeleteGraph
        {
            get
            {
                if (!_isReadOnly &&
                    CurrentCategoryNode != null &&
                    CurrentCategoryNode.Model != null &&
                    (CurrentCategoryNode.Model.Type == GraphCategoryType.Favorites ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.FavoritesSub ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.CurrentProject ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.Custom ||
                    CurrentCategoryNode.Model.Type == GraphCategoryType.CustomSub))
                {
                    return CurrentGraph != null;
                }
                return false;
            }
        }

        public void EditGraph()
        {
            // Opens the graph for editing and then closes the library dialog.
            HMIGraphLibraryLibService.OpenGraph(CurrentGraph);
            TryClose();
        }

        public bool CanEditGraph
        {
            get
            {
                // Graphs in the current project can always be edited. Other graphs need the
                // graphics library administrator option.
                return !_isReadOnly
                    && CurrentCategoryNode != null
                    && CurrentCategoryNode.Model != null
                    && CurrentGraph != null
                    && (CurrentCategoryNode.Model.Type == GraphCategoryType.CurrentProject ||
                       _graphicsLibraryOptions.IsGraphicsLibraryAdmin);
            }
        }

        public void ImportProjectCategory()
        {
            // Only the chosen folder is kept, in the shared _currentWorkingFolder, which becomes
            // the starting folder the next time either dialog opens.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = _currentWorkingFolder;
            dialog.Description = "\r\n请选择用户图库的导入目录：";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _currentWorkingFolder = dialog.SelectedPath;
            }
        }
        public bool CanImportProjectCategory
        {
            get { return !_isReadOnly; }
        }

        public void ExportProjectCategory()
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = _currentWorkingFolder;
            dialog.Description = "\r\n请选择用户图库的导出目录：";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _currentWorkingFolder = dialog.SelectedPath;
            }
        }

        public bool CanExportProjectCategory
        {
            get { return !_isReadOnly; }
        }

        public void ImportToCurrentProjectCategory()
        {
            // The success message depends only on the import returning a non-null result. Nothing
            // is shown otherwise.
            if (Model.ProjectContext.Services.ProjectGraphLibraryService.Import(CurrentGraph) != null)
            {
                FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_GraphLib_View_ImportSuccessful}"));
            }
        }

        public bool CanImportToCurrentProjectCategory
        {
            get
            {
                // Not offered while the current-project node is selected, since its graphs are
                // already in the project.
                return CurrentCategoryNode != null &&
                        CurrentCategoryNode.Model != null &&
                        CurrentCategoryNode.Model.Type != GraphCategoryType.CurrentProject &&
                        CurrentGraph != null;
            }
        }

        public void AddToFavoritesCategory()
        {
            // The favorites dialog receives the selected graph, the Favorites tree node and a
            // language service resolved from the Torvoto container.
            var vm = new AddToFavoritesCategoryViewModel(CurrentGraph, FavoritesCategoryNode, Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryLanguageService>());
            IoC.Get<IWindowManager>().ShowDialog(vm);
        }

        public bool CanAddToFavoritesCategory
        {
            get
            {
                if (CurrentCategoryNode != null && CurrentCategoryNode.Model != null)
                {
                    // Graphs can be copied to favorites from system sub-categories, the current
                    // project and custom categories. They cannot be copied from Favorites itself
                    // or from the system root node.
                    if (CurrentCategoryNode.Model.Type == GraphCategoryType.SystemSub ||
                        CurrentCategoryNode.Model.Type == GraphCategoryType.CurrentProject ||
                        CurrentCategoryNode.Model.Type == GraphCategoryType.CustomSub ||
                        CurrentCategoryNode.Model.Type == GraphCategoryType.Custom)
                    {
                        return CurrentGraph != null;
                    }
                }
                return false;
            }
        }

        public void SelectAndExit()
        {
            // Closes the dialog with a true result while CurrentGraph still holds the chosen
            // graph.
            TryClose(true);
        }

        public void TrySelectAndExit()
        {
            // Acts only when the dialog was opened for picking and a graph is selected. Otherwise
            // it does nothing.
            if (CanSelectAndExit && ShowSelectAndExit)
            {
                SelectAndExit();
            }
        }

        public bool CanSelectAndExit
        {
            get { return CurrentGraph != null; }
        }

        public void Exit()
        {
            // Closes with a false result, which marks the dialog as cancelled.
            TryClose(false);
        }

        protected override void CancelEdit()//指定Model列表的SaveModify由外层Save处理
        {
            base.ApplyEdit();
        }

        //ShapeList
        public void ShapeList_MouseMove(ListBox sender, MouseEventArgs e)
        {
        }

        //GraphTreeNode
        public void GraphTreeViewItem_DragEnter(TreeViewItem sender, DragEventArgs e)
        {
            // The highlight is shown only for GraphCategory data that is dragged onto a node other
            // than its current parent. DragLeave tests the same condition, so each highlight is
            // cleared.
            GraphCategory draggedCategory = e.Data.GetData(typeof(GraphCategory)) as GraphCategory;
            if (sender != null && draggedCategory != null && draggedCategory.ParentCategory != (sender.DataContext as GraphTreeNode).Model)
            {
                sender.Background = SystemColors.HighlightBrush;
                sender.Foreground = SystemColors.HighlightTextBrush;
            }
            e.Handled = true;
        }

        public void GraphTreeViewItem_DragLeave(TreeViewItem sender, DragEventArgs e)
        {
            GraphCategory draggedCategory = e.Data.GetData(typeof(GraphCategory)) as GraphCategory;
            // The condition must match DragEnter exactly. If it differed, a highlight could be
            // left on an item after the drag moves on.
            if (sender != null && draggedCategory != null && draggedCategory.ParentCategory != (sender.DataContext as GraphTreeNode).Model)
            {
                sender.ClearValue(Control.BackgroundProperty);
                sender.ClearValue(Control.ForegroundProperty);
            }
            e.Handled = true;
        }

        public void GraphTreeViewItem_DragOver(TreeViewItem sender, DragEventArgs e)
        {
            if (sender != null)
            {
                GraphTreeNode treeNode = sender.DataContext as GraphTreeNode;
                GraphCategory category = e.Data.GetData(typeof(GraphCategory)) as GraphCategory;
                // Because && binds tighter than ||, the drop is refused when the node is missing,
                // when it is not a Favorites or Favorites sub-folder node, when the data is not a
                // GraphCategory, or when the data is dropped on its own parent. Otherwise the
                // effect set by the drag source stays.
                if (treeNode == null || (treeNode.Model.Type != GraphCategoryType.Favorites &&
                    treeNode.Model.Type != GraphCategoryType.FavoritesSub ||
                    (category == null || category.ParentCategory == treeNode.Model))) //限定类型和参数不能为空和拖至初始位置
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            e.Handled = true;
        }

        public void GraphTreeViewItem_Drop(TreeViewItem sender, DragEventArgs e)
        {
            if (sender != null)
            {
                GraphCategory category = e.Data.GetData(typeof(GraphCategory)) as GraphCategory;

                // Clears the highlight that DragEnter set, under the same condition.
                if (category != null && category.ParentCategory != (sender.DataContext as GraphTreeNode).Model)
                {
                    sender.ClearValue(Control.BackgroundProperty);
                    sender.ClearValue(Control.ForegroundProperty);
                }

                GraphTreeNode treeNode = sender.DataContext as GraphTreeNode;
                if (treeNode != null)
                {
                    if (treeNode.Model.Type == GraphCategoryType.Favorites ||
                        treeNode.Model.Type == GraphCategoryType.FavoritesSub)
                    {
                        if (category != null && category.ParentCategory != treeNode.Model)  //拖至目标TreeNode上
                        {
                            GraphCategory targetCategory = treeNode.Model;
                            // A shape is a file in its category's folder named by Name, so an
                            // existing file with that name in the target folder means a clash.
                            if (File.Exists(Path.Combine(targetCategory.Dir, category.Name)))
                            {
                                // The default is Cancel. Cancelling this message or the rename
                                // dialog leaves the shape where it was.
                                if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_DragAndDrop}"), StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                                {
                                    var vm = new RenameGraphViewModel(targetCategory.Graphs[0], string.Empty);
                                    var result = IoC.Get<IWindowManager>().ShowDialog(vm);
                                    if (result == true)
                                    {
                                        string fileName = vm.Model.Name;
                                        // Name keeps the file extension and Text is the plain
                                        // display name. An entry of "Valve" becomes Name
                                        // "Valve.fsvg" and Text "Valve".
                                        category.Name = string.Format("{0}{1}", fileName, ".fsvg");
                                        category.Text = fileName;
                                        GraphCategory.MoveShapeCategory(category, targetCategory);
                                    }
                                }
                            }
                            else
                            {
                                GraphCategory.MoveShapeCategory(category, targetCategory);
                            }
                        }
                    }
                }
            }
            e.Handled = true;
        }

        //ProjectCategory
        private GraphTreeNode _currentProjectCategoryNode;
        /// <summary>
        /// Found among the direct children of RootCategoryNode on first read and cached after that.
        /// A null result is not cached, so a failed lookup is tried again on the next read.
        /// </summary>
        public GraphTreeNode CurrentProjectCategoryNode
        {
            get
            {
                if (_currentProjectCategoryNode == null)
                {
                    _currentProjectCategoryNode = FindChildGraphTreeNode(RootCategoryNode, GraphCategoryType.CurrentProject);
                }
                return _currentProjectCategoryNode;
            }
        }

        //FavoritesCategory
        private GraphTreeNode _favoritesCategoryNode;
        public GraphTreeNode FavoritesCategoryNode
        {
            get
            {
                if (_favoritesCategoryNode == null)
                {
                    _favoritesCategoryNode = FindChildGraphTreeNode(RootCategoryNode, GraphCategoryType.Favorites);
                }
                return _favoritesCategoryNode;
            }
        }

        //系统图库
        private GraphTreeNode _systemCategoryNode;
        /// <summary>
        /// The system library node is the top-level child whose category type is Root.
        /// </summary>
        public GraphTreeNode SystemCategoryNode
        {
            get
            {
                if (_systemCategoryNode == null)
                {
                    _systemCategoryNode = FindChildGraphTreeNode(RootCategoryNode, GraphCategoryType.Root);
                }
                return _systemCategoryNode;
            }
        }

        /// <summary>
        /// Searches only direct children and returns the first with the given type, or null when
        /// there is none.
        /// </summary>
        private GraphTreeNode FindChildGraphTreeNode(GraphTreeNode parentGraphTreeNode, GraphCategoryType type)
        {
            return parentGraphTreeNode.Children.Select(child => child as GraphTreeNode)
                    .FirstOrDefault(node => node.Model.Type == type);
        }

        //GraphLibraryComponent
        private GraphMetaData _selectedGraph;
        public GraphMetaData SelectedGraph
        {
            get { return _selectedGraph; }
            set
            {
                // Assigning the same value (by ==) raises no notification.
                if (value == _selectedGraph) { return; }
                _selectedGraph = value;
                NotifyOfPropertyChange(() => SelectedGraph);
            }
        }
    }
}
