/*
 * Dialog logic for creating a new graph file in a given configuration folder. The user fills a
 * CreateGraphInfo model, and changes to it refresh CanOK while the view is open. The user may also
 * pick a template graph through SelectGraph. OK builds the graph, saves it, asks the application
 * to open it, and closes the dialog.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caliburn.Micro;
using Csla.Core;
using FenviDor.HMI;
using FenviDor.Model;
using FenviDor.Utility;
using FenviDor.View;
using Torvoto.Infrastructure;
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class GraphCreateViewModel : ScreenBase<CreateGraphInfo>
    {
        private readonly string _graphConfigDir;
        private GraphInfo _categoryGraph;

        public GraphCreateViewModel(string graphConfigDir)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.CreateGraphViewModel_Title}");
            Model = CreateGraphInfo.CreateAsChild();
            // Same-name creation is disabled, and the target folder is given to the model, whose
            // IsValid drives CanOK.
            Model.EnableTheSameName = false;
            Model.CurrentCategoryDir = graphConfigDir;
            _graphConfigDir = graphConfigDir;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(()=>CanOK);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The subscription lasts only while the view is open, and OnViewClosed removes it.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new GraphCreateView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var temp = view as GraphCreateView;
            var parentWindow = temp.Parent as Window;
            parentWindow.ResizeMode = ResizeMode.NoResize;
            parentWindow.ShowInTaskbar = false;
            var textBox=temp.txtName;
            textBox.Dispatcher.BeginInvoke(DispatcherPriority.Background, () =>
            {
                textBox.Focus();
                textBox.SelectAll();
            });
        }

        public GraphInfo CategoryGraph
        {
            get { return _categoryGraph; }
            set
            {
                _categoryGraph = value;
                NotifyOfPropertyChange(()=>CategoryGraph);
            }
        }

        public void SelectGraph()
        {
            // An application service lets the user choose a template from a read-only library.
            // Choosing one copies its status count into the model.
            CategoryGraph = AppService.Invoke("HMI.SelectFromReadOnlyHMIGraphLib") as GraphInfo;
            if (CategoryGraph!=null)
            {
                Model.StatusCount = CategoryGraph.GraphStatuses.Count;
            }
        }

        public void OK()
        {
            PerfLog.AddPerfLog("Create Graph: " + Model.Name, LogType.Debug);
            // The file path is the config folder plus the name with ".fsvg". For example, the name
            // "Tank1" gives <dir>/Tank1.fsvg.
            Graph = XmlFileModelBase<GraphInfo>.CreateAsChild(System.IO.Path.Combine(_graphConfigDir, Model.Name + ".fsvg"));
            Graph.Width = Model.Width;
            Graph.Height = Model.Height;
            Graph.GraphConfigDir = _graphConfigDir;
            Graph.Name = Model.Name;

            // Each status slot takes a clone of the template's status when the model asks for it
            // and one exists. Otherwise it gets a blank status. Example: StatusCount 3 with a
            // two-status template gives two clones and one blank.
            for (int i = 0; i < Model.StatusCount; i++)
            {
                if (Model.IsFromCategory&&CategoryGraph != null &&i<CategoryGraph.GraphStatuses.Count && CategoryGraph.GraphStatuses[i]!=null)
                {
                    Graph.GraphStatuses.Add(CategoryGraph.GraphStatuses[i].Clone());
                }
                else
                {
                    var graphState = GraphStatusInfo.CreateAsChild();
                    Graph.GraphStatuses.Add(graphState);
                }
            }

            // The graph is saved before the open request, so the service receives a graph that is
            // already on disk.
            Graph.Save();

            AppService.Invoke("HMI.OpenGraphAndSwitch", Graph, false);
            this.TryClose(true);
        }

        public bool CanOK => Model.IsValid;

        public GraphInfo Graph { get; set; }
    }
}
