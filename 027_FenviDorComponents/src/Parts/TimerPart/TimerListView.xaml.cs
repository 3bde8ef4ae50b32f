/*
 * Code-behind for the timer list view; it only loads its XAML content.
 */
namespace FenviDor.Components.Parts.TimerPart
{
	using System.Windows.Controls;

	/// <summary>
	/// TimerListView.xaml 的交互逻辑
	/// </summary>
	public partial class TimerListView : UserControl
	{
		public TimerListView()
		{
			this.InitializeComponent();
		}
	}
}
