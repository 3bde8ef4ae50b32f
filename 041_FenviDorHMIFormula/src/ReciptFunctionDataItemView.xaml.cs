/*
 * Code-behind for the data item view that blocks the space key in the name box and keeps data grid
 * edits from being left half-finished when row details or grid visibility change or when a grid
 * unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// ReciptFunctionDataItemView.xaml 的交互逻辑
    /// </summary>
    public partial class ReciptFunctionDataItemView : UserControl
    {
        public ReciptFunctionDataItemView()
        {
            InitializeComponent();
        }

        private void Nametext_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
        }

        private void Nametext_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handling Space in the preview phase stops it before the text box sees it, so typed
            // names cannot contain spaces.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void dgx_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            // The details element is cast to a DataGrid, and its current row edit is committed
            // whenever the details show or hide.
            if (e.DetailsElement != null)
            {
                (e.DetailsElement as DataGrid).CommitEdit(DataGridEditingUnit.Row, true);
            }
        }

        private void dg_nn_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as DataGrid).CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// Unloading cancels instead of committing, so a row edit still open at that point is
        /// discarded.
        /// </summary>
        private void dg_nn_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as DataGrid).CancelEdit();
        }
    }
}
