/*
 * Code-behind for the Siemens DB-block import view. It copies the grid's selection into the view
 * model and, through the ResetParseButton callback, tells its owner when typing in an editing box
 * may have changed the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI.Controls
{
	/// <summary>
	/// SIMENSAddressLabelImportView.xaml 的交互逻辑
	/// </summary>
	public partial class SIMENSAddressLabelImportView : UserControl
	{
		public Action ResetParseButton
		{
			get;
			set;
		}

		private static SIMENSAddressLabelImportViewModel vm;
		public SIMENSAddressLabelImportView()
		{
			this.InitializeComponent();
		}

		private void SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The view model is read again from DataContext on each selection change, so a later
			// change of DataContext is picked up.
			vm = this.DataContext as SIMENSAddressLabelImportViewModel;

			var selectedItem = RootDataGrid.SelectedItem;
			if (selectedItem != null && vm != null)
			{
				vm.SelectedItem = selectedItem as SIMENSDbBlock;
			}
		}

		private void EditingTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Nothing happens until an owner assigns ResetParseButton.
			if (ResetParseButton != null
				&& (e.Key == Key.Back
				|| (int)e.Key >= 34 && (int)e.Key <= 69
				|| e.Key == Key.Space
				|| (int)e.Key >= 74 && (int)e.Key <= 89
				|| e.Key == Key.Delete
				|| e.Key == Key.OemComma
				|| e.Key == Key.OemPeriod
				|| e.Key == Key.OemMinus
				|| e.Key == Key.OemPlus
				|| e.Key == Key.Oem1
				|| e.Key == Key.Oem2
				|| e.Key == Key.Oem3
				|| e.Key == Key.Oem4
				|| e.Key == Key.Oem5
				|| e.Key == Key.Oem6
				|| e.Key == Key.Oem7))
			{
				ResetParseButton();
			}
		}
	}
}
