using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Represents an item that opens its window when the user clicks on it.
    /// </summary>
    public class WindowsToolBoxItem : ComboBoxItem
    {
        #region ParentComboBox

        private WindowsToolComboBox ParentComboBox
        {
            get
            {
                return ItemsControl.ItemsControlFromItemContainer(this) as WindowsToolComboBox;
            }
        }

        #endregion


        /// <summary>
        /// Clicking an item opens its window even when it is already selected. The event is marked
        /// handled only when a parent WindowsToolComboBox is found.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (ParentComboBox != null)
            {
                ParentComboBox.OnItemClicked(this);
                e.Handled = true;
            }
            base.OnMouseLeftButtonUp(e);
        }
    }
}
