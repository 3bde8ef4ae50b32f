/*
 * Dialog logic that lets the user settle a graph name conflict held in a shared
 * GraphConflictParameter. The user can rename the source, overwrite the destination, or abort.
 * Each choice writes Model.Solution and closes the dialog with true. Closing the dialog any other
 * way leaves Solution unchanged. The button captions are built once from ToCurrentProject when the
 * dialog is constructed.
 */
using System.Windows;
using Caliburn.Micro;
using FenviDor.HMI;
using FenviDor.View;
using Torvoto.Presentation.Services;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// GraphConflict application logic
    /// </summary>
    public sealed class GraphConflictViewModel : ScreenBase<GraphConflictParameter>
    {
        /// <summary>
        /// The abort option is shown unless a caller passes a different visibility.
        /// </summary>
        public GraphConflictViewModel(GraphConflictParameter model):this(model,Visibility.Visible)
        {
        }

        public GraphConflictViewModel(GraphConflictParameter model,Visibility abortSourceVisibility)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.GraphProperty.DisplayName}");
            Model = model;
            AbortSourceVisibility = abortSourceVisibility;
            // The extra caption text is appended only when ToCurrentProject is true. Changing
            // ToCurrentProject later does not update the captions.
            RenameSourceText =
                $"{StringParser.Parse("${res:重命名}")}{(Model.ToCurrentProject ? StringParser.Parse("${res:（新图改名）}") : string.Empty)}";
            CopySourceToDestText =
                $"{StringParser.Parse("${res:覆盖}")}{(Model.ToCurrentProject ? StringParser.Parse("${res:（新图覆盖原图，注意当前对原图的引用都将受影响）}") : string.Empty)}";
        }

        protected override object CreateView()
        {
            return new GraphConflictView();
        }

        public void RenameSource()
        {
            var manager = IoC.Get<IWindowManager>();
            // The rename dialog writes the chosen name into Model.NewName. The solution is
            // recorded only when that dialog returns true.
            var result =
                manager.ShowDialog(new GraphRenameViewModel(Model),
                    settings: WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                Model.Solution = GraphConflictSolution.RenameSource;
                TryClose(true);
            }
        }

        public void CopySourceToDest()
        {
            // Outside the current project, the overwrite happens at once. Inside it, the user must
            // confirm with OK in a dialog where Cancel is the default. Any other answer leaves the
            // conflict dialog open.
            if (!Model.ToCurrentProject || Model.ToCurrentProject &&
                MessageBoxResult.OK ==
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:ComponentGraphTab.GraphConflictViewModel.GraphOverwriteConfirm}"),
                    StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel))
            {
                Model.Solution = GraphConflictSolution.CopySourceToDest;
                TryClose(true);
            }
        }

        public void AbortSource()
        {
            Model.Solution = GraphConflictSolution.AbortSource;
            TryClose(true);
        }

        public Visibility AbortSourceVisibility
        {
            get { return _abortSourceVisibility; }
            set
            {
                _abortSourceVisibility = value;
                NotifyOfPropertyChange(() => AbortSourceVisibility);
            }
        }

        private Visibility _abortSourceVisibility;

        public string RenameSourceText
        {
            get { return _renameSourceText; }
            set
            {
                _renameSourceText = value;
                NotifyOfPropertyChange(() => RenameSourceText);
            }
        }

        private string _renameSourceText;

        public string CopySourceToDestText
        {
            get { return _copySourceToDestText; }
            set
        {
        	_copySourceToDestText = value;
                NotifyOfPropertyChange(() => CopySourceToDestText);
            }
        }

        private string _copySourceToDestText;
    }
}
