/*
 * Lets the user pick a favorites category and file a copy of a graph there under an entered name,
 * optionally creating a new favorites subcategory first. The constructor fills in the name and
 * lists the favorites root plus its favorites subcategories. AddCategroy extends the stored
 * category, the optional tree node and that list together. OK checks the name against the chosen
 * category's children before copying and leaves the result in Graph, and CanOK follows
 * Model.IsValid while the view is open.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;

namespace FenviDor.HMI
{
    public class AddToFavoritesCategoryViewModel : ScreenBase<CreateGraphInfo>
    {
        private GraphInfo _graph;
        private GraphTreeNode _categoryNode;
        private readonly IGraphLibraryLanguageService _graphLibraryLanguageService;
        #region public data

        public ObservableCollection<GraphCategory> GraphCategoryList { get; private set; }

        /// <summary>
        /// Static, so the selection is shared by every instance and survives from one dialog to the
        /// next.
        /// </summary>
        private static GraphCategory _currentCategory;
        public GraphCategory CurrentCategory
        {
            get
            {
                return _currentCategory;
            }
            set
            {
                // Also points Model.CurrentCategoryDir at the category's folder, so null is not
                // accepted: its Dir is read at once.
                _currentCategory = value;
                Model.CurrentCategoryDir = _currentCategory.Dir;
                NotifyOfPropertyChange(() => CurrentCategory);
            }
        }
        #endregion
        public AddToFavoritesCategoryViewModel(GraphInfo graph, GraphTreeNode categoryNode,
            [NotNull] IGraphLibraryLanguageService graphLibraryLanguageService)
        {
            _graph = graph;
            _categoryNode = categoryNode;
            _graphLibraryLanguageService = graphLibraryLanguageService ?? throw new ArgumentNullException("graphLibraryLanguageService");
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.SelectIntoProjectCategoryViewModel_Title}");

            Model = CreateGraphInfo.CreateAsChild();
            // A selection from an earlier dialog is kept; only null falls back to the favorites
            // root.
            if (CurrentCategory == null)
            {
                CurrentCategory = FsProjectService.CurrentProject.GraphLib.FavoritesGraphCategory;
            }
            string name = graph.Name;
            // System-library graphs get their name looked up by Id in the system library folder
            // instead of using graph.Name.
            if (graph.GraphCategoryType == GraphCategoryType.System)//系统图库需要特殊处理
            {
                name = GraphLibThumbnailManager.GetGraphNameByGraphGuidFromRelateDir(
                    GraphLibraryPaths.SystemGraphLibDir, graph.Id);
            }

            Model.Name = name;

            // The root goes at position 0, followed only by its FavoritesSub children in stored
            // order.
            GraphCategoryList = new ObservableCollection<GraphCategory>();
            GraphCategory categoryTemp = FsProjectService.CurrentProject.GraphLib.FavoritesGraphCategory;
            GraphCategoryList.Add(categoryTemp);
            foreach (var item in categoryTemp.ChildCategories)
            {
                if (item.Type == GraphCategoryType.FavoritesSub)
                {
                    GraphCategoryList.Add(item);
                }
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Added on open and removed on close, so CanOK is re-raised on each model change only
            // while the view is open.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new AddToFavoritesCategoryView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var uc = view as AddToFavoritesCategoryView;
            // Assumes the view sits directly in a Window.
            var win = (view as AddToFavoritesCategoryView).Parent as System.Windows.Window;
            win.ResizeMode = System.Windows.ResizeMode.NoResize;
            win.ShowInTaskbar = false;
            HMIGraphLibraryLibService.TextBoxSelectAll(uc.txtName);
        }

        /// <summary>
        /// Builds an unnamed favorites subcategory under the favorites root and lets
        /// CreateGraphCategoryViewModel edit it. Only a true result creates its folder, inserts it
        /// among the root's children at its computed index, saves the root and selects the new
        /// category.
        /// </summary>
        public void AddCategroy()
        {
            GraphCategory userCategory = FsProjectService.CurrentProject.GraphLib.FavoritesGraphCategory;
            GraphCategory newCategory = GraphCategory.CreateFavoritesSubCategory(userCategory.Dir, string.Empty);

            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var dig = new CreateGraphCategoryViewModel(newCategory, false);
            var res = windowManager.ShowDialog(dig);
            if (res == true)
            {
                newCategory.AddCategroyDir();
                int index = GraphCategory.GetChildCategoryIndex(userCategory, newCategory);
                userCategory.ChildCategories.Insert(index, newCategory);
                userCategory.Save();

                if (_categoryNode != null)
                {
                    // The category is mirrored in the tree only when a tree node was given to the
                    // constructor.
                    GraphTreeNode node = GraphTreeNode.GetGraphTreeNode(newCategory);
                    _categoryNode.InsertChild(index, node);
                }
                // Offset by one because position 0 of GraphCategoryList holds the favorites root
                // itself: a new child at index 0 goes to list position 1.
                GraphCategoryList.Insert(index + 1, newCategory);
                CurrentCategory = newCategory;
            }
        }

        public bool CanOK
        {
            get { return Model.IsValid; }
        }

        public GraphInfo Graph { get; set; }

        public void OK()
        {
            bool res = true;
            bool conflictResult = false;
            string name = Model.Name.ToUpper();
            foreach (GraphCategory item in CurrentCategory.ChildCategories)
            {
                // The comparison ignores case through ToUpper: a name of "Pump" matches a child
                // whose Text is "PUMP".
                if (item.Text.ToUpper() == name)
                {
                    conflictResult = true;
                    // The matching child must hold at least one graph; its first one is the
                    // conflict target.
                    GraphConflictParameter conflictPara = new GraphConflictParameter(_graph, item.Graphs[0], Model.Name) { ToCurrentProject = false };
                    var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                    var dig = new GraphConflictViewModel(conflictPara, System.Windows.Visibility.Collapsed);
                    var resTemp = windowManager.ShowDialog(dig);
                    if (resTemp == true)
                    {
                        switch (conflictPara.Solution)
                        {
                            case GraphConflictSolution.CopySourceToDest:
                                // Overwrites the existing graph with this one and returns the
                                // existing graph as the result.
                                item.Graphs[0].ReplaceAndSave(_graph);
                                Graph = item.Graphs[0];
                                break;
                            // These solutions copy nothing, yet res stays true, so the dialog
                            // still closes with true and Graph keeps its previous value.
                            case GraphConflictSolution.RenameSource:
                                break;
                            case GraphConflictSolution.AbortSource:
                                break;
                            case GraphConflictSolution.None:
                                break;
                            default:
                                if (!Enum.IsDefined(typeof(GraphConflictSolution), conflictPara.Solution))
                                    throw new ArgumentOutOfRangeException();
                                break;
                        }
                    }
                    else
                    {
                        // Cancelling the conflict dialog leaves this dialog open for another try.
                        res = false;
                    }

                    // Only the first matching child is handled.
                    break;
                }
            }
            if (conflictResult == false)
            {
                Graph = GraphCategory.CopyGraphToCategory(this._graph, Model.Name, CurrentCategory.Dir);

                TryClose(true);
                return;
            }

            if (res)
            {
                TryClose(true);
            }
        }
    }
}
