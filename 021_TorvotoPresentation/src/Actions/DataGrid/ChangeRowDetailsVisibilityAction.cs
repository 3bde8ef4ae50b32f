/*
 * Toggles the row details of whichever DataGridRow contains the element this trigger action is
 * attached to, each time the trigger fires.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Torvoto.Presentation.Actions.DataGrid
{
    /// <summary>
    /// 定义根据指定控件转变<see cref="DataGridRow"/>中详细内容可见性的操作。
    /// </summary>
    public class ChangeRowDetailsVisibilityAction : TriggerAction<FrameworkElement>
    {
        #region 重写基类方法

        /// <summary>
        /// 当所需命令发生时执行操作。
        /// 这里将转变控件所附加的<see cref="DataGridRow"/>中详细内容的可见性。
        /// </summary>
        protected override void Invoke(object parameter)
        {
            // 当视图处于设计时模式时，操作直接返回，
            // 以防因控件不处在DataGridRow下而引发异常。
            if (DesignerProperties.GetIsInDesignMode(AssociatedObject))
            {
                return;
            }

            // 获取DataGridRow。
            var dataGridRow = DataGridRow.GetRowContainingElement(AssociatedObject);
            // GetRowContainingElement yields null when no DataGridRow contains the element, and
            // that case is reported as an error rather than ignored.
            if (dataGridRow == null)
            {
                throw new InvalidOperationException("绑定的控件必须在DataGridRow内。");
            }

            // 转变DataGridRow的详细内容可见性。
            var visibility = dataGridRow.DetailsVisibility;
            // Only Visible becomes Collapsed; Collapsed and Hidden both become Visible.
            dataGridRow.DetailsVisibility = visibility == Visibility.Visible
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        #endregion
    }
}
