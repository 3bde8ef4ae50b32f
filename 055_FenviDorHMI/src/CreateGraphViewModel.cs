/*
 * Drives the dialog that creates a new graph inside a graph category. The constructor binds a
 * fresh model to a category, either the one given or the current project's graph category.
 * SelectGraph can pick a template graph whose status count seeds the model. OK builds the graph,
 * registers it under a new child category, saves both, opens it and closes the dialog. CanOK
 * follows Model.IsValid and is refreshed on each model property change while the view is open.
 */
using Torvoto.Controls;
using Torvoto.Core;
using FenviDor;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.View;
namespace FenviDor.HMI
{
    public sealed class CreateGraphViewModel : ScreenBase<CreateGraphInfo>
    {
        public CreateGraphViewModel(GraphCategory category)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.CreateGraphViewModel_Title}");
            Model = CreateGraphInfo.CreateAsChild();
            Model.EnableTheSameName = false;
            CurrentCategory = category;
        }

        public CreateGraphViewModel() : this(FsProjectService.CurrentProject.GraphLib.CurrentProjectGraphCategory)
        {
        }

        private GraphCategory _currentCategory;

        public GraphCategory CurrentCategory
        {
            get { return _currentCategory; }
            // The value must not be null, because its Dir is copied into the model at once and OK
            // builds the new category under that directory.
            set
            {
                _currentCategory = value;
                Model.CurrentCategoryDir = _currentCategory.Dir;
                NotifyOfPropertyChange(() => CurrentCategory);
            }
        }

        private GraphInfo _categoryGraph;

        public GraphInfo CategoryGraph
        {
            get { return _categoryGraph; }
            set
            {
                _categoryGraph = value;
                NotifyOfPropertyChange(() => CategoryGraph);
            }
        }

        public void SelectGraph()
        {
            // The result is null when the service returns nothing or something other than a
            // GraphInfo, and only a picked graph overwrites the model's status count.
            CategoryGraph = AppService.Invoke("HMI.SelectFromReadOnlyHMIGraphLib") as GraphInfo;
            if (CategoryGraph != null)
            {
                Model.StatusCount = CategoryGraph.GraphStatuses.Count;
            }
        }

        public void OK()
        {
            // A new child category named after the graph is created in the current category's
            // directory, and the graph's file name is taken from that category.
            GraphCategory categoryGraph = GraphCategory.CreateProjectShapeCategory(Model.CurrentCategoryDir, Model.Name);

            Graph = GraphInfo.CreateAsChild(categoryGraph.GetGraphFileName(Model.Name));
            Graph.Width = Model.Width;
            Graph.Height = Model.Height;
            categoryGraph.Graphs.Add(Graph);
            // Inserting at the index from GetChildCategoryIndex and then saving the parent
            // persists the new child category before the graph itself is saved.
            int index = GraphCategory.GetChildCategoryIndex(CurrentCategory, categoryGraph);
            CurrentCategory.ChildCategories.Insert(index, categoryGraph);
            CurrentCategory.Save();

            Graph.Name = Model.Name;
            // A slot that has a template status gets a clone of it, and the rest get blank
            // statuses. For example, StatusCount 4 with a two-status template and IsFromCategory
            // set gives two clones followed by two new statuses.
            for (int i = 0; i < Model.StatusCount; ++i)
            {
                if (Model.IsFromCategory && CategoryGraph != null && i < CategoryGraph.GraphStatuses.Count && CategoryGraph.GraphStatuses[i] != null)
                {
                    Graph.GraphStatuses.Add(CategoryGraph.GraphStatuses[i].Clone());
                }
                else
                {
                    GraphStatusInfo status = GraphStatusInfo.CreateAsChild();
                    Graph.GraphStatuses.Add(status);
                }
            }

            Graph.Save();

            HMIGraphLibraryLibService.OpenGraph(Graph);

            // Closing with true reports success to whoever showed the dialog.
            TryClose(true);
        }

        public bool CanOK
        {
            get { return Model.IsValid; }
        }

        public GraphInfo Graph { get; set; }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // The handler is attached only while the view is open and is removed in OnViewClosed,
            // so the model stops raising CanOK updates on this view model after it closes.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;

            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new CreateGraphView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            CreateGraphView itemPropertyView = view as CreateGraphView;
            // The view must be hosted directly in a Window; any other parent yields null and the
            // next line throws.
            var window = (view as CreateGraphView).Parent as System.Windows.Window;
            // 设置对话框有边框但不可缩放
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            // 设置在任务栏上不显示
            window.ShowInTaskbar = false;

            HMIGraphLibraryLibService.TextBoxSelectAll(itemPropertyView.txtName);
        }
    }
}
