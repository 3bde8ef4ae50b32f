/*
 * Code-behind for a WPF user control; the constructor only loads the layout defined in markup.
 */
namespace FenviDor.Hmi.SearchAndReplace {
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// AddressBatchReplaceView.xaml 的交互逻辑
	/// </summary>
	public partial class AddressBatchReplaceView : UserControl {

		public AddressBatchReplaceView() {
			InitializeComponent();
		}

	}
}
