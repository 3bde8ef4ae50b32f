/*
 * Code-behind for the address search view: it loads the markup and, when a by-station check box is
 * checked, moves focus to the matching station number box for find or replace.
 */
using System.Windows.Controls;


namespace FenviDor.Hmi.SearchAndReplace.Address
{
	/// <summary>
	/// AddressSearchView.xaml 的交互逻辑
	/// </summary>
	public partial class AddressSearchView : UserControl
	{

		/// <summary>
		/// 初始化 <see cref="AddressSearchView"/> 类的新实例。
		/// </summary>
		public AddressSearchView()
		{
			InitializeComponent();
		}

		private void ByStationCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			this.StationNoIntegerUpDown.Focus();
		}

		private void ByStationOfReplaceCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			this.StationNoOfReplaceIntegerUpDown.Focus();
		}
	}
}
