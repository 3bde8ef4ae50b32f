/*
 * Keeps per-row heights of a DataGrid in step with stored settings keyed by a text item Id and a
 * status SN. Grid row events add and remove each row's Loaded and Unloaded handlers. On load, a
 * Height value-changed listener is hooked onto the row's DataGridCellsPresenter and any stored
 * height is applied; on unload that listener is removed. Each later Height change on the presenter
 * is written back: a height matching the grid's RowHeight clears the entry, and any other height
 * is stored. The presenter's DataContext must be a TextStatusInfo whose parent text item supplies
 * the Id.
 */
using Torvoto.Presentation;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace FenviDor.HMI.Behaviors
{
    // 文本数据表格行高行为类
    internal class TextLibraryRowHeightBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Read from the associated DataGrid in both Row_Loaded and the height-change handler, so
        /// the attached value must be set on the grid; without it the listener is still added but
        /// nothing is stored or restored.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.RegisterAttached("Settings", typeof(ITextLibraryRowHeightSettings), typeof(TextLibraryRowHeightBehavior), new FrameworkPropertyMetadata(null));

        // 获取对象的行高设置值
        public static ITextLibraryRowHeightSettings GetSettings(DependencyObject obj)
        {
            return (ITextLibraryRowHeightSettings)obj.GetValue(SettingsProperty);
        }

        // 设置对象的行高设置值
        public static void SetSettings(DependencyObject obj, ITextLibraryRowHeightSettings value)
        {
            obj.SetValue(SettingsProperty, value);
        }

        // 重写附加时执行的操作
        protected override void OnAttached()
        {
            base.OnAttached();
            // 添加行加载事件处理方法
            AssociatedObject.LoadingRow += AssociatedObject_LoadingRow;
            // 添加行卸载事件处理方法
            AssociatedObject.UnloadingRow += AssociatedObject_UnloadingRow;
        }

        // 重写脱离时执行的操作
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // 移除行加载事件处理方法
            AssociatedObject.LoadingRow -= AssociatedObject_LoadingRow;
            // 移除行卸载事件处理方法
            AssociatedObject.UnloadingRow -= AssociatedObject_UnloadingRow;
        }

        // 行加载事件处理方法
        private void AssociatedObject_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // 添加行加载完毕事件处理方法
            e.Row.Loaded += Row_Loaded;
            // 添加行卸载事件处理方法
            e.Row.Unloaded += Row_Unloaded;
            // A recycled row can stay loaded and get no Loaded event, so the listener removed at
            // UnloadingRow is added again here.
            if (e.Row.IsLoaded)
            {
                // Passing null for the event args works because Row_Loaded uses only the sender.
                Row_Loaded(e.Row, null);
            }
        }

        // 行卸载事件处理方法
        private void AssociatedObject_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // 移除行加载完毕事件处理方法
            e.Row.Loaded -= Row_Loaded;
            // 移除行卸载事件处理方法
            e.Row.Unloaded -= Row_Unloaded;
            // 移除DataGridCellsPresenter对象属性Height值改变的事件处理方法
            Row_Unloaded(e.Row, null);
        }
        // 行加载完毕事件处理方法
        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            var row = sender as DataGridRow;

            // 通过DataGridRow对象属性Height获取其有一个DataGridCellsPresenter对象的DependencyPropertyDescriptor对象
            var descriptor = DependencyPropertyDescriptor.FromProperty(DataGridRow.HeightProperty, typeof(DataGridCellsPresenter));

            // 通过DataGridRow的子元素及树获取可视化对象获取设置的DataGridCellsPresenter对象
            var dataGridCellsPresenter = Torvoto.Obdetor.Commons.Windows.VisualTreeExtensions.GetVisualChild<DataGridCellsPresenter>(row);

            // 如果获取得到的DataGridCellsPresenter对象不为空
            if (dataGridCellsPresenter != null)
            {
                // 当更改DataGridCellsPresenter对象属性Height的值时会调用OnDataGridCellsPresenterHeightChanged方法
                descriptor.AddValueChanged(dataGridCellsPresenter, OnDataGridCellsPresenterHeightChanged);

                // 获取设置
                var settings = GetSettings(AssociatedObject);
                if (settings == null)
                {
                    return;
                }
                // 获取数据DataGridCellsPresenter对象关联数据成文本库的TextStatusInfo对象
                var statusInfo = dataGridCellsPresenter.DataContext as TextStatusInfo;
                if (statusInfo == null)
                {
                    return;
                }
                // 通过状态信息获取到关联的文本项信息
                var textItem = statusInfo.GetParentTextItem();
                if (textItem == null)
                {
                    return;
                }

                // 如果设置了选定文本项ID及状态SN的行高获取行高的值
                double rowHeight;
                // Example: with an entry for (item Id, SN 3) of 60, a presenter whose Height is
                // not already 60 is set to 60; with no entry the presenter keeps its height.
                if (settings.TryGetRowHeight(textItem.Id, statusInfo.SN, out rowHeight))
                {
                    // 如果行高与DataGridCellsPresenter对象当前的高度相同则中止方法
                    if (DoubleUtil.AreClose(rowHeight, dataGridCellsPresenter.Height))
                    {
                        // The listener is already attached, so assigning Height would raise
                        // OnDataGridCellsPresenterHeightChanged and store the same height again;
                        // returning here skips that round trip.
                        return;
                    }
                    // DataGridCellsPresenter为表格的行选择单元格呈现器组件，设置根据设置的行高获取行高
                    dataGridCellsPresenter.Height = rowHeight;
                }
            }
        }

        // 行卸载事件处理方法（把DataGridCellsPresenter对象属性Height移除对应值改变的事件处理方法OnDataGridCellsPresenterHeightChanged）
        private void Row_Unloaded(object sender, RoutedEventArgs e)
        {
            // 通过获取DataGridRow对象属性Height获取其有一个DataGridCellsPresenter对象的DependencyPropertyDescriptor对象
            var row = sender as DataGridRow;
            var descriptor = DependencyPropertyDescriptor.FromProperty(DataGridRow.HeightProperty, typeof(DataGridCellsPresenter));
            var dataGridCellsPresenter = Torvoto.Obdetor.Commons.Windows.VisualTreeExtensions.GetVisualChild<DataGridCellsPresenter>(row);
            // 不为空时移除当更改DataGridCellsPresenter对象属性Height的值时会调用OnDataGridCellsPresenterHeightChanged方法
            if (dataGridCellsPresenter != null)
            {
                // Uses the same descriptor and handler as Row_Loaded so the matching registration
                // is removed; if the presenter is no longer found in the row's visual tree,
                // nothing is removed.
                descriptor.RemoveValueChanged(dataGridCellsPresenter, OnDataGridCellsPresenterHeightChanged);
            }
        }
        // DataGridCellsPresenter对象属性Height值改变时的方法
        private void OnDataGridCellsPresenterHeightChanged(object sender, System.EventArgs e)

        {
            // 获取触发事件的对象为DataGridCellsPresenter对象
            var dataGridCellsPresenter = sender as DataGridCellsPresenter;
            if (dataGridCellsPresenter == null)
            {
                return;
            }

            // 获取设置
            var settings = GetSettings(AssociatedObject);
            if (settings == null)
            {
                return;
            }

            // DataGridCellsPresenter对象的数据上下文为TextStatusInfo对象
            var statusInfo = dataGridCellsPresenter.DataContext as TextStatusInfo;
            if (statusInfo == null)
            {
                return;
            }
            // 通过TextStatusInfo对象获取关联的文本项信息
            var textItem = statusInfo.GetParentTextItem();
            if (textItem == null)
            {
                return;
            }

            // 如果DataGridCellsPresenter对象的高度与数据表格的行高相同那么移除相关的行高设置
            if (DoubleUtil.AreClose(dataGridCellsPresenter.Height, AssociatedObject.RowHeight))
            {
                // Example: with grid RowHeight 25, a presenter resized to 60 stores 60 for its
                // (Id, SN), and resizing it back to 25 deletes that entry, so only heights that
                // differ from the grid's RowHeight are kept. The bool returned by RemoveRowHeight
                // is ignored.
                settings.RemoveRowHeight(textItem.Id, statusInfo.SN);
                return;
            }
            // 不相同时将DataGridCellsPresenter对象的Height值设置成相关的行高设置
            settings.SetRowHeight(textItem.Id, statusInfo.SN, dataGridCellsPresenter.Height);
        }
    }
}
