/*
 * Code-behind for the disk-curve scale settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.DiskCurvePart
{
	/// <summary>
	/// DiskCurveScaleView.xaml 的交互逻辑
	/// </summary>
	public partial class DiskCurveScaleView : UserControl
	{
		public DiskCurveScaleView()
		{
			this.InitializeComponent();
		}
	}
}
