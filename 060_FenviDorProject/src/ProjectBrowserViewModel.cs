/*
 * View model behind the project browser. It holds the tree root that the view binds to and turns
 * mouse presses on tree nodes into node Click, DoubleClick and RightClick calls.
 */
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Core;

namespace FenviDor.Project
{
    public class ProjectBrowserViewModel : Screen
    {
        private FS1ProjectNode _rootNode;

        public FS1ProjectNode RootNode
        {
            get
            {
                
                return _rootNode;
            }
            set
            {
                _rootNode = value;
                // Raising the change lets the bound view swap trees; assigning null empties it.
                NotifyOfPropertyChange("RootNode");
            }
        }

        public override object GetView(object context = null)
        {
            var view = base.GetView(context);
            // Falls back to a new ProjectBrowserView when the base lookup returns none.
            if (view == null)
            {
                view = new ProjectBrowserView();
            }
            return view;
        }

        public virtual void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var node = sender as TreeNode;
            if (node == null)
                return;
            if (e.ClickCount == 1)
            {
                node.Click();
            }
            else
            {
                // A ClickCount of two or more counts as a double-click; marking it handled stops
                // the routed event from reaching further handlers.
                node.DoubleClick();
                e.Handled = true;
            }
        }

        public virtual void MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var node = sender as TreeNode;
            if (node == null)
                return;
            if (e.ClickCount == 1)
            {
                node.RightClick();
            }
        }
    }
}
