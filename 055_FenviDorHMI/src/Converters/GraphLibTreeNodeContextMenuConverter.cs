/*
 * Turns a graph library tree node and a command name passed as the converter parameter into the
 * Visibility of that context menu entry, for one-way bindings only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.HMI.GraphLibModel;

namespace FenviDor.HMI.Converters
{
    public class GraphLibTreeNodeContextMenuConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var node = value as GraphLibInfoNew;
            // Anything that is not a GraphLibInfoNew, or an unset parameter, hides the entry;
            // otherwise the parameter must be non-null, since ToString is called on it.
            if (node != null && parameter != DependencyProperty.UnsetValue)
            {
                var param = parameter.ToString();
                switch (param)
                {
                // Same test as rename and delete: a CurrentProject node of type Sub.
                case "AddCategroy":
                        return node.Model.CategoryType == GraphLibCategoryType.CurrentProject &&
                               node.Model.NodeType == NodeType.Sub
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                    case "RenameCategroy":
                    case "DeleteCategroy":
                      // Rename and delete only show on project category nodes (folders below the root).
                      return node.Model.CategoryType == GraphLibCategoryType.CurrentProject &&
                               node.Model.NodeType == NodeType.Sub
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                    case "AddGraph":
                         // Requires the enum's default (zero) category type rather than a named
                         // one, together with a Sub node.
                         return node.Model.CategoryType == default(GraphLibCategoryType) &&
                               node.Model.NodeType == NodeType.Sub
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                    default:
                        // Unknown command names hide the entry.
                        return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
