/*
 * Watches cells of the attached DataGrid as they enter edit mode. It publishes the TextBox found
 * in the editing content on the EditingTextBox attached property of an ancestor DataGrid. When the
 * attached grid sits in another grid's row details, the outer grid can then expose the inner
 * grid's editing TextBox through GetEditingTextBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Torvoto.Obdetor.Commons.Windows;
using System.Windows.Media;

namespace Torvoto.Presentation.Behaviors.DataGrid
{
    /// <summary>
    /// 定义将行详细内容中<see cref="DataGrid"/>正在编辑的<see cref="TextBox"/>保存到上层<see cref="DataGrid"/>的行为。
    /// </summary>
    public class RowDetailsDataGridEditingTextBoxBehavior : Behavior<System.Windows.Controls.DataGrid>
    {
        /// <summary>
        /// 表示当前正在编辑的<see cref="TextBox"/>的依赖属性。
        /// </summary>
        public static readonly DependencyProperty EditingTextBoxProperty =
            DependencyProperty.RegisterAttached(
                "EditingTextBox",
                typeof(TextBox),
                typeof(RowDetailsDataGridEditingTextBoxBehavior),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 获取<see cref="DataGrid"/>当前正在编辑的<see cref="TextBox"/>。
        /// </summary>
        public static TextBox GetEditingTextBox(DependencyObject obj)
        {
            // Returns null until a cell edit has stored a TextBox on obj.
            return (TextBox)obj.GetValue(EditingTextBoxProperty);
        }

        /// <summary>
        /// 设置<see cref="DataGrid"/>当前正在编辑的<see cref="TextBox"/>。
        /// </summary>
        public static void SetEditingTextBox(DependencyObject obj, TextBox value)
        {
            obj.SetValue(EditingTextBoxProperty, value);
        }

        #region 重写基类方法

        /// <summary>
        /// 当行为对象附加到某个对象时调用。
        /// 添加对<see cref="DataGrid.PreparingCellForEdit"/>事件的监视，
        /// 使能够在准备编辑单元格时处理<see cref="TextBox"/>。
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // The handler runs for each cell as it is prepared for editing, so every new edit
            // replaces the stored TextBox.
            AssociatedObject.PreparingCellForEdit += AssociatedObject_PreparingCellForEdit;
        }

        /// <summary>
        /// 当行为对象与关联对象分离时调用。
        /// 移除对<see cref="DataGrid.PreparingCellForEdit"/>事件的监视。
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreparingCellForEdit -= AssociatedObject_PreparingCellForEdit;
        }

        #endregion

        /// <summary>
        /// 当<see cref="AssociatedObject"/>中的单元格准备编辑前发生。
        /// 此方法获取编辑单元格所使用的<see cref="TextBox"/>对象，
        /// 并将其保存到附加属性中。
        /// </summary>
        private void AssociatedObject_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // 用于显示单元格编辑控件的是一个ContentPresenter。
            var contentPresenter = e.EditingElement as ContentPresenter;
            // Other editing elements are skipped, and the previously stored TextBox stays in
            // place.
            if (contentPresenter == null)
            {
                return;
            }

            // 获取单元格编辑控件。
            var editor = VisualTreeHelper.GetChild(contentPresenter, 0);
            // The presenter's first visual child is taken as the root of the editing content.
            if (editor == null)
            {
                return;
            }

            // 获取单元格编辑控件中的文本框。
            var textBox = DataGridEditingTextBoxAutoSelectionBehavior.GetEditingTextBox(editor);
            // The TextBox comes from DataGridEditingTextBoxAutoSelectionBehavior's attached value
            // on the editor; when that yields null, nothing is stored.
            if (textBox == null)
            {
                return;
            }

            // 获取目标DataGrid。
            System.Windows.Controls.DataGrid parentDataGrid = AssociatedObject.GetVisualAncestor<System.Windows.Controls.DataGrid>();

            // An exception is thrown when the attached grid has no DataGrid above it in the visual
            // tree.
            if (parentDataGrid == null)
                throw new System.ArgumentNullException("parentDataGrid");

            // 将获取的文本框控件保存到行为中。
            SetEditingTextBox(parentDataGrid, textBox);
        }
    }
}
