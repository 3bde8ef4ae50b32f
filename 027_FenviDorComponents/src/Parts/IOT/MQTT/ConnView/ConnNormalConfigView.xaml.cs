/*
 * Code-behind for a connection settings view whose text boxes accept only typed digits. Both
 * preview-input handlers mark the input as handled, which discards it, when it contains any
 * character outside 0-9.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Csla.Xaml;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnView
{
	/// <summary>
	/// ConnNormalConfigView.xaml 的交互逻辑
	/// </summary>
	public partial class ConnNormalConfigView : UserControl
	{
		public ConnNormalConfigView()
		{
			this.InitializeComponent();
		}

		private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = new System.Text.RegularExpressions.Regex("[^0-9]+").IsMatch(e.Text);//only can enter number 
		}

		private void TextBox_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
		{
			e.Handled = new System.Text.RegularExpressions.Regex("[^0-9]+").IsMatch(e.Text);
		}
	}
}
