/*
 * Code-behind for the device type page. As the user types in the editable device type combo box,
 * it narrows the list by the text before the caret. It puts the full list back when the box loses
 * focus. When the radio button is checked, it refills and resets the device type, product series,
 * LCD size and display size combo boxes. The editable TextBox inside the combo box is found by
 * walking the visual tree, and the result is kept in a shared field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;


namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// 设备型号设置视图
    /// </summary>
    public partial class DeviceTypeSettingView : UserControl
    {
        /// <summary>
        /// Holds the result of the latest GetChildObject search. It is only written when a match is
        /// found, so it keeps the earlier value if a search finds nothing.
        /// </summary>
        private DependencyObject _obj = null;
        public DeviceTypeSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Arrow keys and Enter are left to normal combo box navigation and never filter. Every
        /// other key rebuilds the drop-down list from the typed text.
        /// </summary>
        private void ComboBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (null != e)
            {
                if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Enter)
                {
                    // Nothing is selected. Up or Down selects the first item, while Left, Right
                    // and Enter leave the selection empty.
                    if (comboBoxDeviceType.SelectedIndex < 0)//空白是-1
                    {
                        if (e.Key == Key.Up || e.Key == Key.Down)//上下非空白是0
                        {
                            comboBoxDeviceType.SelectedIndex = 0;
                        }
                    }
                    return;
                }
            }
            // This requires the DataContext to be a DeviceTypeSettingViewModel. The full
            // collection is the source that is filtered on each key.
            var configList = (DataContext as DeviceTypeSettingViewModel).HmiConfigCollection;
            GetChildObject<TextBox>(comboBoxDeviceType);
            string strInput = string.Empty;
            // The text is saved so it can be written back after ItemsSource is replaced.
            string strText = comboBoxDeviceType.Text;
            var txtBox = _obj as TextBox;
            if (null != txtBox)
            {
                // Only the text before the caret is used as the filter. For example, text "AB12"
                // with the caret at 2 filters on "AB".
                int index = txtBox.SelectionStart;
                if (txtBox.Text.Length >= index)
                    strInput = txtBox.Text.Substring(0, index);
            }
            // An item is kept if either field contains the input, using case-sensitive
            // string.Contains. An empty input keeps every item.
            var autoComList = configList
                .Where(p => p.NameSubType.Contains(strInput) || p.SupportHmi.Contains(strInput)).ToList();
            comboBoxDeviceType.ItemsSource = autoComList;
            comboBoxDeviceType.IsDropDownOpen = true;
            comboBoxDeviceType.Text = strText;
            // The search is run again after the list is rebuilt, so the caret is placed back at
            // the end of the typed prefix.
            GetChildObject<TextBox>(comboBoxDeviceType);
            (_obj as TextBox).SelectionStart = strInput.Length;
        }

        /// <summary>
        /// Leaving the box drops the filter and shows the whole collection again.
        /// </summary>
        private void ComboBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            var configList = (DataContext as DeviceTypeSettingViewModel).HmiConfigCollection;
            comboBoxDeviceType.ItemsSource = configList;
        }

        /// <summary>
        /// This is a depth-first search that does not stop at the first match. Later matches
        /// overwrite _obj, so the last T found in the walk wins.
        /// </summary>
        public void GetChildObject<T>(DependencyObject obj) where T : DependencyObject		//为了找到textbox的dependency	
        {
            T p = obj as T;
            if (p != null)
            {
                _obj = p;
                return;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                GetChildObject<T>(child);		//递归
            }
        }

        private void rb_Torvoto_Checked(object sender, RoutedEventArgs e)
        {
            var configList = (DataContext as DeviceTypeSettingViewModel).HmiConfigCollection;
            GetChildObject<TextBox>(comboBoxDeviceType);
            string strInput = string.Empty;
            // The input is always empty here, so the filter keeps the whole collection.
            var autoComList = configList
                .Where(p => p.NameSubType.Contains(strInput) || p.SupportHmi.Contains(strInput)).ToList();
            comboBoxDeviceType.ItemsSource = autoComList;
            comboBoxDeviceType.SelectedIndex = 0;

            var dict = (DataContext as DeviceTypeSettingViewModel).ProductSeriesDict;
            comboBoxProductSeries.ItemsSource = dict;
            comboBoxProductSeries.SelectedIndex = 0;

            var lcdSizeDict = (DataContext as DeviceTypeSettingViewModel).LCDSizeDict;
            comboBoxLCDSize.ItemsSource = lcdSizeDict;
            comboBoxLCDSize.SelectedIndex = 0;

            var displaySizeDict = (DataContext as DeviceTypeSettingViewModel).DisplaySizeDict;
            comboBoxDisplaySize.ItemsSource = displaySizeDict;
            comboBoxDisplaySize.SelectedIndex = 0;
        }
    }
}
