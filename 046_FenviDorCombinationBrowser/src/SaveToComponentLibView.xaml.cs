/*
 * Code-behind for the save-to-library dialog's WPF user control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// SaveToComponentLibView.xaml 的交互逻辑
	/// </summary>
	public partial class SaveToComponentLibView : System.Windows.Controls.UserControl
	{
		public SaveToComponentLibView()
		{
			this.InitializeComponent();
		}
	}
}
