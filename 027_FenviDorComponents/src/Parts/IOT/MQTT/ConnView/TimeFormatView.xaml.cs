/*
 * Code-behind for the view that TimeFormatViewModel.CreateView returns; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

using Csla.Xaml;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnView
{
	/// <summary>
	/// TimeFormatView.xaml 的交互逻辑
	/// </summary>
	public partial class TimeFormatView : UserControl
	{
		public TimeFormatView()
		{
			this.InitializeComponent();
		}
	}
}
