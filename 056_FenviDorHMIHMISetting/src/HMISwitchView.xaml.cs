/*
 * Code-behind for the HMI switch view that turns the device-type combo box into a type-to-filter
 * list. Typing narrows the items to configurations whose NameSubType or SupportHmi contains the
 * text left of the caret, and losing focus restores the full list from the view model.
 * GetChildObject stores the editable TextBox found inside the combo box in the obj field, and the
 * handlers read that field right after calling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMI.HMISetting
{
  /// <summary>
  /// HMISwitchView.xaml 的交互逻辑
  /// </summary>
  public partial class HMISwitchView : UserControl
  {
    /// <summary>
    /// Holds the last element found by GetChildObject; if a search finds nothing, it keeps its
    /// previous value.
    /// </summary>
    DependencyObject obj;
    public HMISwitchView()
    {
      InitializeComponent();
    }

    private void ComboBox_OnKeyUp(object sender, KeyEventArgs e)
    {
      // Arrow and Return keys navigate instead of filtering; with nothing selected, Up or Down
      // selects the first item.
      if (e != null && (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up
        || e.Key == Key.Down || e.Key == Key.Return))
      {
        if (comboBoxDeviceType.SelectedIndex < 0)
        {
          if (e.Key == Key.Up || e.Key == Key.Down)
            comboBoxDeviceType.SelectedIndex = 0;
        }
        return;
      }

      List<HMIConfig> hmiConfigCollection
       = (this.DataContext as HMISwitchViewModel).HmiConfigCollection;

      GetChildObject<TextBox>(comboBoxDeviceType);

      string strInput = string.Empty;
      string strText = comboBoxDeviceType.Text;
      var txtbox = obj as TextBox;
      if (txtbox != null)
      {
        int selectionStart = txtbox.SelectionStart;
        // Only the text before the caret is used: for the text "Alpha" with the caret at 3,
        // strInput is "Alp".
        if (txtbox.Text.Length >= selectionStart)
        {
          strInput = txtbox.Text.Substring(0, selectionStart);
        }
      }

      // An empty strInput matches every configuration, because string.Contains with an empty
      // string returns true; matching is case-sensitive.
      var newHmiConfigCollection = hmiConfigCollection.Where(p => p.NameSubType.Contains(strInput) || p.SupportHmi.Contains(strInput)).ToList();
      this.comboBoxDeviceType.ItemsSource = newHmiConfigCollection;

      comboBoxDeviceType.IsDropDownOpen = true;
      // Setting ItemsSource and opening the drop-down can replace the text, so the typed text
      // and caret are restored afterwards.
      comboBoxDeviceType.Text = strText;
      GetChildObject<TextBox>(comboBoxDeviceType);
      (obj as TextBox).SelectionStart = (strInput).Length;

      if ((this.DataContext as HMISwitchViewModel).DataModel == null)
      {
        this.SwitchComplete.IsEnabled = false;
      }
    }
    
    private void ComboBox_OnLostFocus(object sender, RoutedEventArgs e)
    {
      List<HMIConfig> hmiConfigCollection
         = (this.DataContext as HMISwitchViewModel).HmiConfigCollection;

      this.comboBoxDeviceType.ItemsSource = hmiConfigCollection;
    }

    public void GetChildObject<T>(DependencyObject obj) where T:DependencyObject
    {
      var target = obj as T;//取得附加属性所在的元素
      if (target != null)
      {
        // The search stops descending below a match but goes on through sibling branches, so a
        // later match in the visual tree overwrites an earlier one.
        this.obj = target;//找到后返回
      }
      else
      {
        for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
        {
          DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
          GetChildObject<T>(child);//继续查找
        }
      }
    }

    private void rb_Torvoto_Checked(object sender, RoutedEventArgs e)
    {
      List<HMIConfig> hmiConfigCollection
         = (this.DataContext as HMISwitchViewModel).HmiConfigCollection;

      GetChildObject<TextBox>(comboBoxDeviceType);

      string strInput = string.Empty;

      var newHmiConfigCollection
        = hmiConfigCollection.Where(p => p.NameSubType.Contains(strInput) || p.SupportHmi.Contains(strInput)).ToList();

      this.comboBoxDeviceType.ItemsSource = newHmiConfigCollection;
      this.comboBoxDeviceType.SelectedIndex = 0;

      if ((this.DataContext as HMISwitchViewModel).DataModel == null)
      {
        this.SwitchComplete.IsEnabled = false;
      }
    }
  }
}
