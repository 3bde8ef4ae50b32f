/*
 * Code-behind for an outline control that holds a Root node as a dependency property. The lock-all
 * and hide-all checkbox handlers pass that root to static OutlineNode helpers, and they do nothing
 * while Root is null. A double left-click on an element runs the set-properties command against
 * the workbench main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torvoto.Annotations;
using FenviDor.Commands;
using FenviDor.Services;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    public partial class Outline
    {

        /// <summary>
        /// Registered without default metadata, so Root is null until it is bound or set.
        /// </summary>
        public static readonly DependencyProperty RootProperty = DependencyProperty.Register("Root", typeof(OutlineNode),typeof(Outline));

        [CanBeNull]
        public OutlineNode Root
        {
            get { return (OutlineNode) GetValue(RootProperty); }
            set { SetValue(RootProperty, value); }
        }

        public Outline( )
        {
            InitializeComponent();
        }

        private void LockAll_Checked(object sender, RoutedEventArgs e)
        {
            if (Root != null)
            {
                OutlineNode.LockAll(Root);
            }
        }

        private void LockAll_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Root != null)
            {
                OutlineNode.UnlockAll(Root);
            }
        }

        private void HideAll_Checked(object sender, RoutedEventArgs e)
        {
            if (Root != null)
            {
                OutlineNode.HideAll(Root);
            }
        }

        private void HideAll_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Root != null)
            {
                OutlineNode.ShowAll(Root);
            }
        }

        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled stops the left-button press from reaching the
            // element and its descendants, for both single and double clicks.
            e.Handled = true;
            if (e.ClickCount == 2)
            {
                // The command runs with a null parameter and uses the main window as its target.
                FenviDorCommands.SetProperties.Execute(null, Fs.Workbench.MainWindow);
            }
        }
    }
}
