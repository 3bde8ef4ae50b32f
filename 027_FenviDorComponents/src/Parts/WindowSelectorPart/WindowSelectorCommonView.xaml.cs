/*
 * Code-behind for the window selector settings view; its constructor only loads the XAML-defined
 * content.
 */
namespace FenviDor.Components.Parts.WindowSelectorPart
{
	/// <summary>
	/// WindowSelectorCommonView.xaml 的交互逻辑
	/// </summary>
	public partial class WindowSelectorCommonView : System.Windows.Controls.UserControl
	{
		public WindowSelectorCommonView()
		{
			this.InitializeComponent();
		}
	}
}
