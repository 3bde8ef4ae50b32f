/*
 * Handles the action editor view: it resets an invalid word address constant to "0" when the box
 * loses focus, and lets the locating system find its controls by giving LocatingHelper the view
 * together with a builder that maps location-table frames to its controls.
 */
namespace FenviDor.HMI.Window
{
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Window.Action;
    using FenviDor.Locating;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// ActionAndFunctionEditView.xaml 的交互逻辑
    /// </summary>
    public partial class ActionAndFunctionEditView : UserControl, ILocator
    {
        public ActionAndFunctionEditView()
        {
            this.InitializeComponent();
        }

        private void WordAddressConstant_LostFocus(object sender, RoutedEventArgs e)
        {
            int data;
            // A failed parse leaves data at 0, so the range check below also fires; only 1 to
            // 65535 is kept, e.g. "70000" or "abc" becomes "0".
            if (!int.TryParse(this.WordAddressConstant.Text, out data))
            {
                this.WordAddressConstant.Text = "0";
            }

            if (data > 65535 || data < 1)
            {
                this.WordAddressConstant.Text = "0";
            }
        }

        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // BuildLocationTable is passed as a delegate, so the table is produced when the helper
            // calls it rather than here.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, this.BuildLocationTable);
        }

        private IDictionary<IdentityLocationFrame, FrameworkElement> BuildLocationTable()
        {
            // Each frame maps to one named control; note the SwitchPage frame targets the
            // SwitchPages control.
            return new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { HMIWindowActionLocationTable.BitAddress, this.BitAddress },
                { HMIWindowActionLocationTable.MacroId, this.MacroId },
                { HMIWindowActionLocationTable.SwitchPage, this.SwitchPages },
                { HMIWindowActionLocationTable.WordAddress, this.WordAddress }
            };
        }
    }
}
