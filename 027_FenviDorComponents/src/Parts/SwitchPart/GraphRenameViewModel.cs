/*
 * Dialog logic for choosing a new name when a source graph clashes with a destination. The name
 * field is prefilled from the source, and its validation is refreshed while the view is open. OK
 * stores the name in the shared GraphConflictParameter.NewName and closes the dialog with true.
 */
using System.ComponentModel;
using System.Windows;
using FenviDor.HMI;
using FenviDor.View;
using Torvoto.Infrastructure;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    public sealed class GraphRenameViewModel : ScreenBase<CreateGraphInfo>
    {
        private readonly GraphConflictParameter _graphConflictParameter;

        public GraphRenameViewModel(GraphConflictParameter conflictParameter)
        {
            _graphConflictParameter = conflictParameter;
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.GraphProperty.DisplayName}");
            Model = CreateGraphInfo.CreateAsChild();
            Model.EnableTheSameName = false;
            // The model is pointed at the destination's folder, where the new name must fit.
            Model.CurrentCategoryDir = _graphConflictParameter.DestGraph.GraphConfigDir;
            IGraphLibraryLanguageService languageService = IoC.Resolve<IGraphLibraryLanguageService>();
            // SourceName is used when it is given, and otherwise the source graph's name. The same
            // value is passed as both arguments to the language service.
            Model.Name = _graphConflictParameter.SourceName == null
                ? languageService.GetSystemGrpahName(
                    _graphConflictParameter.SourceGraph.Name,
                    _graphConflictParameter.SourceGraph.Name)
                : languageService.GetSystemGrpahName(
                    _graphConflictParameter.SourceName,
                    _graphConflictParameter.SourceName);
        }

        protected override object CreateView()
        {
            return new GraphRenameView();
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnViewClosed();
        }

        public void OK()
        {
            // The caller, such as GraphConflictViewModel.RenameSource, reads this name from the
            // shared parameter once the dialog returns true.
            _graphConflictParameter.NewName = Model.Name;
            TryClose(true);
        }

        public bool CanOK => Model.IsValid;
    }
}
