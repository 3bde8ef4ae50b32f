/*
 * Code-behind for a WPF cloud-download view: it clears every combo-box pick right after it is
 * made, sets focus and background on load, and keeps the selected row of two lists scrolled into
 * sight.
 */
using Caliburn.Micro;
using FenviDor.Models;
using Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Timers;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// CloudDownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class CloudDownloadView : UserControl
    {

        public CloudDownloadView()
        {
            InitializeComponent();
            this.ModuleCombo.SelectionChanged += ((sender, e) =>
            {
                // Clearing the selection raises SelectionChanged once more with nothing selected,
                // so the combo box never shows a chosen item.
                this.ModuleCombo.SelectedIndex = -1;
            });
        }

        private void Root_Loaded(object sender, RoutedEventArgs e)
        {
            this.Name.Focus();
            // Alpha 255 makes the brush fully opaque; equal channels of 249 give a light grey.
            this.Root.Background = new SolidColorBrush(Color.FromArgb(255, 249, 249, 249));
        }

        private void AllList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips scrolling when the selection is cleared and SelectedItem is null.
            if (AllList.SelectedItem != null)
                this.AllList.ScrollIntoView(this.AllList.SelectedItem);
        }

        private void RecentList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same null guard as the full list, applied to the recent list.
            if (RecentList.SelectedItem != null)
                this.RecentList.ScrollIntoView(this.RecentList.SelectedItem);
        }
    }
}
