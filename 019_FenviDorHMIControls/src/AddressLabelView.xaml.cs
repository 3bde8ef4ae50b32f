/*
 * Code-behind for a view with an address grid: it keeps the selected row focused and scrolled into
 * view, and once the grid loads it ends the open timing and closes the wait dialog held by the
 * static address service.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Utility;

namespace FenviDor.HMI.Controls
{
    public partial class AddressLabelView
    {
        public AddressLabelView()
        {
            this.InitializeComponent();
        }
        
        private void AddrGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forces a layout pass first, so the grid's rows exist before it scrolls to the
            // selection.
            this.AddrGrid.UpdateLayout();
            if (this.AddrGrid.SelectedItem != null)
            {
                this.AddrGrid.Focus();
                this.AddrGrid.ScrollIntoView(this.AddrGrid.SelectedItem);
            }
        }



        private void AddrGrid_Loaded(object sender, RoutedEventArgs e)
        {
            PerfLog.EndPerfLog("OpenAddressLabelSelectorAndLocate===>");
            AddressLabelService.OpenLibTimer.Stop();
            // The wait dialog may be absent, so it is checked for null; if present, its progress
            // is set to full before it is disposed.
            if (AddressLabelService.OpenLibWaitDialog != null)
            {
                AddressLabelService.OpenLibWaitDialog.Progress = 1;
                AddressLabelService.OpenLibWaitDialog.Dispose();
            }
        }
    }
}
