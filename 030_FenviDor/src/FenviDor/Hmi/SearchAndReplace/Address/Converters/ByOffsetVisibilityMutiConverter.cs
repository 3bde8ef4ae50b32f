/*
 * Multi-binding converter that shows an element only when its list visibility is Collapsed, the
 * search is by address, and the element is the offset part.
 */
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.SearchAndReplace.Address.Converters
{
    public class ByOffsetVisibilityMutiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reads values 0 to 2 in this order as Visibility, bool, bool; fewer values or other
            // types throw.
            var visibility = (Visibility)values[0];
            bool sourceIsAddressByAddress = (bool)values[1];//是否是按地址替换
            bool currentElementIsOffset = (bool)values[2];
            // Example: (Collapsed, true, true) gives Visible, while (Visible, true, true) gives
            // Collapsed.
            if (visibility == Visibility.Collapsed                                //调整为Collapse，因为List里面的Visibility属性关联Visibility.Visiable
                && sourceIsAddressByAddress
                && currentElementIsOffset//只检查Address的元素：Offset
            ) return Visibility.Visible; //全中状态：Address的元素快速检索
            else return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
