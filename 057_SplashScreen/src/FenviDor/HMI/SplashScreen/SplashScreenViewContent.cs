/*
 * Hosts the splash-screen configuration editor as view content whose model and undo/redo session
 * come from the supplied view model. CreateView gets the view from the view model. When that view
 * is a UIElement, CreateView makes it focusable, has it focus itself on any mouse press, and
 * routes the studio undo and redo commands to the view model's commands. Dispose removes the mouse
 * handler and drops the view reference.
 */
using System.Windows;
using System.Windows.Input;
using FenviDor.Commands;
using FenviDor.View;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.HMI.SplashScreen
{
    public class SplashScreenViewContent : ViewContentBase<SplashScreenConfig>, UndoRedo.IUndoRedo
    {
        private readonly SplashScreenConfigViewModel _viewModel;
        private object _view;

        public SplashScreenViewContent(SplashScreenConfigViewModel viewModel)
        {
            _viewModel = viewModel;
            Model = _viewModel.Model;
            TitleName = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.TabTitle}");
        }

        protected override object CreateView()
        {
            _view = _viewModel.GetView();
            UIElement view = _view as UIElement;
            if (view != null)
            {
                view.Focusable = true;
                // The true argument also delivers presses already marked handled by child
                // elements, such as thumbs, so clicking them still focuses the view.
                view.AddHandler(Mouse.MouseDownEvent, new RoutedEventHandler(MouseDown), true);
                // Edit/Undo and Redo (and the tool bar's buttons) run the editor's own commands on its session, as
                // the designer binds them to its surface.
                view.CommandBindings.Add(new CommandBinding(FenviDorCommands.StudioUndo, (s, e) => _viewModel.UndoCommand.Execute(e.Parameter), (s, e) => e.CanExecute = _viewModel.UndoCommand.CanExecute(e.Parameter)));
                view.CommandBindings.Add(new CommandBinding(FenviDorCommands.StudioRedo, (s, e) => _viewModel.RedoCommand.Execute(e.Parameter), (s, e) => e.CanExecute = _viewModel.RedoCommand.CanExecute(e.Parameter)));
            }
            return _view;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_view != null)
            {
                UIElement view = _view as UIElement;
                if (view != null)
                {
                    // Delegates with the same target and method compare equal, so this new
                    // delegate removes the one added in CreateView.
                    view.RemoveHandler(Mouse.MouseDownEvent, new RoutedEventHandler(MouseDown));
                }
                _view = null;
            }
        }

        void MouseDown(object sender, RoutedEventArgs e)
        {
            UIElement view = _view as UIElement;
            if (view != null)
            {
                view.Focus();
            }
        }

        public UndoRedoSession UndoRedoSession
        {
            get
            {
                // The session is read from the view model on each call.
                return _viewModel.UndoRedoSession;
            }
        }
    }
}
