/*
 * Code-behind for the raw address editor: it focuses the main address field on load, maps locating
 * frames to its controls, and drives the tag-name AutoCompleteBox. Three flags coordinate the
 * box's events. isAutoCompleteBoxEvent marks that a label click or key press came first, so the
 * next Populating skips its refocus and scroll. isGotMouseCapture lets only the first mouse
 * capture after focus through. Several handlers scroll the box's inner "Text" TextBox so the end
 * of a long tag name is visible.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using FenviDor.Asynchronous;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Address.Editor
{
	/// <summary>
	///   AddressRawView.xaml 的交互逻辑
	/// </summary>
	public partial class AddressRawView : UserControl, ILocator
	{
		private bool isAutoCompleteBoxEvent = false;
		private bool isGotMouseCapture = false;
		private bool isFirstLoad = false;

		public AddressRawView()
		{
			InitializeComponent();
		}

		private void MainAddress_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Focus is requested through the dispatcher at Loaded priority rather than directly in
			// the handler.
			Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(delegate ()
			{
				MainAddress.Focus();
			}));
		}
		
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
			{
				// Register and Device both map to DeviceComboBox, so either frame locates the
				// device selector.
				return new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{AddressLocationTable.Device, this.DeviceComboBox},
					{AddressLocationTable.DeviceTag, this.TagName},
					{AddressLocationTable.MainAddress, this.MainAddress},
					{AddressLocationTable.SubAddress, this.SubAddress},
					{AddressLocationTable.SubAddressIndex, this.SubAddressIndex},
					{AddressLocationTable.Register, this.DeviceComboBox}
				};
			});
		}

		private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Set before changing SelectedTag so that the following Populating call skips its
			// focus and scroll step.
			isAutoCompleteBoxEvent = true;
			Label label = sender as Label;
			AddressRawViewModel addressRawView = this.DataContext as AddressRawViewModel;
			if (addressRawView != null)
			{
				addressRawView.SelectedTag = label.DataContext as VariableTagItemData;
			}
		}

		private void autoCompleteBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Every key sets the flag; only Return commits the highlighted suggestion.
			isAutoCompleteBoxEvent = true;
			if (e.Key == Key.Return)
			{
				AutoCompleteBox autoCompleteBox = sender as AutoCompleteBox;
				AddressRawViewModel addressRawView = this.DataContext as AddressRawViewModel;
				if (addressRawView != null)
				{
					// With no highlighted suggestion, Return leaves SelectedTag unchanged.
					if (autoCompleteBox.SelectedItem != null)
					{
						VariableTagItemData o = autoCompleteBox.SelectedItem as VariableTagItemData;
						addressRawView.SelectedTag = o;
					}
				}
			}
		}

		private void AutoCompleteBox_TagName_TextChanged(object sender, RoutedEventArgs e)
		{
			AddressRawViewModel addressRawView = this.DataContext as AddressRawViewModel;
			if (addressRawView != null)
			{
				// Each text change is written straight to the model's TagName, so typed text
				// counts even when no suggestion is picked.
				addressRawView.Model.TagName = this.AutoCompleteBox_TagName.Text;
			}
		}

		private void myAutoCompleteBox_Populating(object sender, PopulatingEventArgs e)
		{
			if (!isAutoCompleteBoxEvent)
			{
				AutoCompleteBox autoCompleteBox = sender as AutoCompleteBox;
				if (autoCompleteBox != null)
				{
					autoCompleteBox.Focus();
					var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
					if (textBox != null)
					{
						// Passing MaxWidth as the offset pushes the view toward the end of the
						// text.
						textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
					}
				}
			}
			// The flag is cleared on every Populating call, so one click or key press suppresses
			// exactly one refocus.
			isAutoCompleteBoxEvent = false;
		}

		private void AutoCompleteBox_TagName_GotFocus(object sender, RoutedEventArgs e)
		{
			// Arms the capture handler so that only the first mouse capture after gaining focus
			// scrolls.
			isGotMouseCapture = true;
		}

		private void AutoCompleteBox_TagName_GotMouseCapture(object sender, MouseEventArgs e)
		{
			if (isGotMouseCapture)
			{
				AutoCompleteBox autoCompleteBox = sender as AutoCompleteBox;
				if (autoCompleteBox != null)
				{
					var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
					if (textBox != null)
					{
						textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
					}
				}
				isGotMouseCapture = false;
			}
			else
			{
				// Later captures are marked handled, which stops them from reaching further
				// handlers.
				e.Handled = true;
			}
		}

		private void AutoCompleteBox_TagName_Loaded(object sender, RoutedEventArgs e)
		{
			AutoCompleteBox autoCompleteBox = sender as AutoCompleteBox;
			if (autoCompleteBox != null)
			{
				var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
				if (textBox != null)
				{
					textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
				}
			}
		}
	}
}
