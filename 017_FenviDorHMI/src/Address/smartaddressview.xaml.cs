/*
 * Code-behind for the address display: a left click moves focus to the Edit control, and the
 * address text box is scrolled to its end on load and whenever the view model asks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Hmi.Address
{
	/// <summary>
	///   SmartAddressView.xaml 的交互逻辑
	/// </summary>
	public partial class SmartAddressView : UserControl
	{
		public SmartAddressView()
		{
			InitializeComponent();
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Focus moves before the base handler runs.
			Edit.Focus();
			base.OnMouseLeftButtonUp(e);
		}

		private void tb_AddressTxt_Loaded(object sender, RoutedEventArgs e)
		{
			SetScrollToHorizontal();
		}

		// SiemensVariableTag、NewSiemensVariableTag需要
		public void SetScrollToHorizontal()
		{
			// The guard skips scrolling while the named text box is unavailable.
			if (tb_AddressTxt != null)
			{
				tb_AddressTxt.ScrollToHorizontalOffset(tb_AddressTxt.MaxWidth);
			}
		}
	}
}
