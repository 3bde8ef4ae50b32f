/*
 * Code-behind for the category tab's WPF user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// ComponentLibCategoryView.xaml 的交互逻辑
	/// </summary>
	public partial class ComponentLibCategoryView : UserControl
	{
		public ComponentLibCategoryView()
		{
			this.InitializeComponent();
		}
	}
}
