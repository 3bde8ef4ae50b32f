/*
 * Code-behind that only initializes the trend chart query view's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.TrendChartPart {
	/// <summary>
	/// TrendChartQueryView.xaml 的交互逻辑
	/// </summary>
	public partial class TrendChartQueryView {
		public TrendChartQueryView() {
			this.InitializeComponent();
		}
	}
}
