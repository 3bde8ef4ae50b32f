/*
 * WPF user control code-behind whose constructor only builds the layout defined in its XAML
 * through InitializeComponent.
 */
using Caliburn.Micro;
using FenviDor.DBModel;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag.SiemensTagImport
{
	/// <summary>
	/// Interaction logic for SiemensTiaProjectImportView.xaml
	/// </summary>
	public partial class SiemensTiaProjectImportView : UserControl
	{
		public SiemensTiaProjectImportView()
		{
			InitializeComponent();
		}
	}
}
