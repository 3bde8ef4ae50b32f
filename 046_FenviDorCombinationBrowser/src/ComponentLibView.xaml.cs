/*
 * Code-behind for the category properties dialog's WPF user control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// ComponentLibView.xaml 的交互逻辑
	/// </summary>
	public partial class ComponentLibView : System.Windows.Controls.UserControl
	{
		public ComponentLibView()
		{
			this.InitializeComponent();
		}
	}
}
