using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Torvoto.Obdetor.Commons.Windows.Behaviors;

namespace FenviDor.View
{
    /// <summary>
    /// DataGrid settings made from code.
    /// </summary>
    public static class DataGridCustomizer
    {
        /// <summary>
        /// Shows each row's number (from 1) in its row header, kept current as rows are added, moved
        /// and removed; false hides the headers and stops numbering.
        /// </summary>
        public static void SetShowRowIndex(this DataGrid dataGrid, bool show)
        {
            if (DataGridRowIndexBehavior.GetUpdateRowIndex(dataGrid) == show)
            {
                return;
            }

            if (show)
            {
                var text = new FrameworkElementFactory(typeof(TextBlock));
                text.SetBinding(TextBlock.TextProperty, new Binding
                {
                    Path = new PropertyPath(DataGridRowIndexBehavior.RowIndexBeginWithOneProperty),
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1)
                });
                dataGrid.RowHeaderTemplate = new DataTemplate { VisualTree = text };
                dataGrid.HeadersVisibility |= DataGridHeadersVisibility.Row;
            }
            else
            {
                dataGrid.HeadersVisibility &= ~DataGridHeadersVisibility.Row;
            }

            DataGridRowIndexBehavior.SetUpdateRowIndex(dataGrid, show);
        }
    }
}
