/*
 * A XAML view for picking an OPC UA node from a standard's node list. The combo box is filled from
 * OPCUAStandardNodeCollection for StandardName, and typing in the browse-name box filters it. A
 * selection copies the node id and name into the text boxes and locks them, and the clean button
 * unlocks and resets them. IsEditNode makes the first browse-name change after an edit-mode
 * construction a no-op. The node id box accepts only digit and editing keys.
 */
namespace FenviDor.HMI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Models.HMI;
    using FenviDor.Asynchronous;
    using FenviDor.Locating;

    /// <summary>
    ///     <para>
    ///         Xaml class.
    ///     </para>
    ///     <para>
    ///         OPCUA Address Selector composite control.
    ///     </para>
    /// </summary>
public partial class OPCUAAddressSelectorView : ILocator
    {
        /// <summary>
        /// Initializes a new instance of <see cref="OPCUAAddressSelectorView"/> class. 
        /// </summary>
        public OPCUAAddressSelectorView()
        {
            // This constructor leaves StandardName null and the combo box without items.
            this.InitializeComponent();
        }

        public string StandardName { get; set; }

        /// <summary>
        /// Initializes a new instance 
        /// </summary>
        public OPCUAAddressSelectorView(bool isEdit, string standardName)
        {
            // InitializeComponent must run first, because the named controls used below are
            // created by it.
            this.InitializeComponent();
            this.IsEditNode = isEdit;
            this.StandardName = standardName;
            if (isEdit)
            {
                // In edit mode the node id and browse name start locked and the clean button
                // enabled, as after a selection.
                this.DisableStandardNodeChange();
            }

            this._comboBox_Name.ItemsSource = OPCUAStandardNodeCollection.LoadNodes(standardName);
        }
        /// <summary>
        /// 实现ILocator接口,对控件进行定位
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="token">停止定位任务的令牌</param>
        /// <param name="errorCallback">错误回调</param>
        /// <returns>是否定位成功</returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
                { OPCUAAddressSelectorLocationTable.OPCUAAddressSelector, this.OPCUAAddressSelector }});
        }
        public bool IsEditNode { get; set; }
        public void ComboBox_BrowseName_TextChanged(object sender, RoutedEventArgs e)
        {
            var txtBox = this._browseName_Input.Text;
            var combox = _comboBox_Name.ItemsSource as ICollection<OPCUAStandardNode>;
            // In edit mode the first text change is skipped and the flag is cleared, so every
            // later change filters normally.
            if (IsEditNode)
            {
                IsEditNode = false;
                return;
            }
            if (!string.IsNullOrEmpty(txtBox))
            {
                // Non-empty text reloads the list filtered by that text and opens the drop-down
                // only if at least one node matched.
                combox = OPCUAStandardNodeCollection.GetNodes(StandardName, txtBox);
                _comboBox_Name.IsDropDownOpen = combox.Count > 0;
            }
            else
            {
                // Empty text clears the selection and restores the full list for the standard.
                _comboBox_Name.SelectedIndex = -1;
                combox = OPCUAStandardNodeCollection.LoadNodes(StandardName);
            }

            this._comboBox_Name.ItemsSource = combox;
        }

        public void NodeName_SelectionChanged(object sender, RoutedEventArgs e)
        {
            OPCUAStandardNode selected = (sender as ComboBox).SelectedItem as OPCUAStandardNode;
            // A cleared selection, such as SelectedIndex set to -1, gives null and changes
            // nothing.
            if (selected != null)
            {
                this._nodeId.Text = selected.NodeId;
                this._browseName_Input.Text = selected?.Name;
                DisableStandardNodeChange();
            }
        }

        private void Button_Click_CleanNode(object sender, RoutedEventArgs e)
        {
            this._clean_Btn.IsEnabled = false;
            // Clearing the selection before unlocking lets the selection handler ignore the
            // change, since the selected item is then null.
            _comboBox_Name.SelectedIndex = -1;
            this._nodeId.IsEnabled = true;
            this._browseName_Input.IsEnabled = true;
            this._browseName_Input.Text = string.Empty;
            // Convert.ToString(0) resets the node id text to "0".
            this._nodeId.Text = Convert.ToString(0);

        }

        private void NodeIdTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Allowed keys are 0 to 9 on the main row and the number pad, Delete, Enter,
            // Backspace, Tab and the Left and Right arrows.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Delete || e.Key == Key.Enter || e.Key == Key.Back || e.Key == Key.Tab || e.Key == Key.Right || e.Key == Key.Left)
            {
                // 是 0到9，小键盘0到9，delete ,backspace, tab 键
                return;
            }
            // Marking any other key handled stops it from reaching the text box.
            e.Handled = true;
        }

        private void DisableStandardNodeChange()
        {
            this._clean_Btn.IsEnabled = true;
            this._nodeId.IsEnabled = false;
            this._browseName_Input.IsEnabled = false;
        }
    }
}
