using System.Windows;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.Settings.Grid
{
	/// <summary>
	/// Interaction logic for GridSettingView.xaml
	/// </summary>
	public partial class GridSettingView : UserControl
	{
		public GridSettingView()
		{
			// Builds the named controls from the XAML; until this runs their fields are null.
			this.InitializeComponent();
		}
	}
}
