/*
 * Code-behind for the browser's WPF user control; it only loads its XAML, and the right-click
 * handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// CombinationBrowserView.xaml 的交互逻辑
	/// </summary>
	public partial class CombinationBrowserView : UserControl
	{
		public CombinationBrowserView()
		{
			this.InitializeComponent();
		}
		private void Items_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
		}
	}
}
