using System.Windows;
using System.Windows.Input;
using FenviDor.View;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// Editor tab for the startup screen. Exposes the view model's undo session so the editor's
    /// undo and redo act on the picture's moves and resizes.
    /// </summary>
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
                // Focus() on line 56 only succeeds on a focusable element, so this is set before
                // any click arrives.
                view.Focusable = true;
                // Passing true for handledEventsToo means the click still reaches MouseDown when a
                // child, such as a thumb, has already marked it handled.
                view.AddHandler(Mouse.MouseDownEvent, new RoutedEventHandler(MouseDown), true);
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
                    // A new delegate for the same method on this instance compares equal, so this
                    // removes the handler added in CreateView.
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
                return _viewModel.UndoRedoSession;
            }
        }
    }
}
