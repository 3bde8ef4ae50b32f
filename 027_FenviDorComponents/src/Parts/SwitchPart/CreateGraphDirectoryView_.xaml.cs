/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// Interaction logic for CreateGraphDirectoryView.xaml
	/// </summary>
	public partial class CreateGraphDirectoryView : UserControl
	{
		public CreateGraphDirectoryView()
		{
			this.InitializeComponent();
		}
	}
}
