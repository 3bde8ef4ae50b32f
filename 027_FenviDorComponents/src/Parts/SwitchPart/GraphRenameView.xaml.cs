/*
 * View for the graph rename dialog. Once loaded, it focuses the name box and selects its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class GraphRenameView : UserControl
    {
        public GraphRenameView()
        {
            InitializeComponent();
        }

        private void GraphRenameView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Input priority defers focus until loading completes, so the selection is not lost.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(() =>
            {
                GraphName.Focus();
                GraphName.SelectAll();
            }));
        }
    }
}
