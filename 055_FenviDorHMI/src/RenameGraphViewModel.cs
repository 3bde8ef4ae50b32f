/*
 * Backs the rename-graph dialog: a child CreateGraphInfo model starts with the graph's current
 * name and config folder, and CanOK follows the model's validity while the view is open. OK
 * renames nothing itself; it closes with true and leaves the entered name in Model.Name.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Torvoto.Infrastructure;
using FenviDor.AddIn;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using Caliburn.Micro;

namespace FenviDor.HMI
{
    public class RenameGraphViewModel : ScreenBase<CreateGraphInfo>
    {
        public RenameGraphViewModel(GraphInfo graph, string name)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.RenameGraphViewModel_Title}");
            Model = CreateGraphInfo.CreateAsChild();
            Model.EnableTheSameName = false;
            Model.CurrentCategoryDir = graph.GraphConfigDir;
            // Name and OldName start equal, so the model holds both the original and the edited
            // name.
            Model.OldName = name;
            Model.Name = name;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Subscribed on open and removed on close, so each model change re-raises CanOK only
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
            return new RenameGraphView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var uc = view as RenameGraphView;
            // Assumes the view sits directly in a Window, which is made fixed-size and kept off
            // the taskbar; the name box starts fully selected.
            var win = (view as RenameGraphView).Parent as System.Windows.Window;
            win.ResizeMode = System.Windows.ResizeMode.NoResize;
            win.ShowInTaskbar = false;
            HMIGraphLibraryLibService.TextBoxSelectAll(uc.txtName);
        }

        public void OK()
        {
            TryClose(true);
        }

        public bool CanOK
        {
            get { return Model.IsValid; }
        }
    }
}
