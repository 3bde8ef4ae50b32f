/*
 * Code-behind for the formula data list view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// FormulaDataView.xaml 的交互逻辑
	/// </summary>
	public partial class FormulaDataView : UserControl
	{
		public FormulaDataView()
		{
			this.InitializeComponent();
		}
	}
}
