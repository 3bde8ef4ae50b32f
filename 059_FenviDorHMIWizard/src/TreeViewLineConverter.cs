/*
 * Converts a TreeViewItem to true when it is the last child of its parent ItemsControl. For a
 * parent with 3 items, index 2 equals 3 - 1, so the result is true. The conversion works one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace FenviDor.HMIWizard
{
    public class TreeViewLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws unless the bound value is a TreeViewItem.
            TreeViewItem item = (TreeViewItem)value;
            ItemsControl itemsControl =
                ItemsControl.ItemsControlFromItemContainer(item);
            return itemsControl.ItemContainerGenerator.
                IndexFromContainer(item) == itemsControl.Items.Count - 1;
        }

        public object ConvertBack(object value, Type targetType,
          object parameter, CultureInfo culture)
        {
            // Calling ConvertBack always throws, so the binding must not write back.
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
