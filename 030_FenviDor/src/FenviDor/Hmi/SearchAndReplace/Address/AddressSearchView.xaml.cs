/*
 * Code-behind for the address search view: besides loading its markup, it moves keyboard focus to
 * the matching station-number input when the search or the replace station check box is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    /// <summary>
    /// AddressSearchViewModel.xaml 的交互逻辑
    /// </summary>
    public partial class AddressSearchView : UserControl
    {
        public AddressSearchView()
        {
            InitializeComponent();
        }

        private void ByStationCheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            StationNoIntegerUpDown.Focus();
        }

        private void ByStationOfReplaceCheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            StationNoOfReplaceIntegerUpDown.Focus();
        }
    }
}
