/*
 * Makes a single left press on an editable cell in the language grid focus that cell and select
 * it. When the grid selects by full row, the cell's row is selected instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FenviDor.HMI
{
    /// <summary>
    /// LanguageConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class LanguageConfigView : UserControl
    {
        public LanguageConfigView()
        {
            InitializeComponent();
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            // Cells that are already editing or are read-only are skipped, and a cell or row that
            // is already selected is not set again.
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }
                DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                            cell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }


        // 向上查找其父类对象
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The element itself is checked before its ancestors, so if it is already a T it is
            // returned directly. The walk returns null when it reaches the root, or a parent that
            // is not a UIElement, without finding a match.
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;

        }
    }
}
