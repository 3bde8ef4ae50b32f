/*
 * Code-behind for the dialog that edits a single formula data item; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// FormulaDataSetView.xaml 的交互逻辑
	/// </summary>
	public partial class FormulaDataSetView : UserControl
	{
		public FormulaDataSetView()
		{
			this.InitializeComponent();
		}
	}
}
