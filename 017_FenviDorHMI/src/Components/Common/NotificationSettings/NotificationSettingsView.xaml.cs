/*
 * Code-behind for the notification settings WPF control; it only loads its markup via
 * InitializeComponent.
 */
using Csla.Xaml;
using System.Windows.Controls;


namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public partial class NotificationSettingsView : UserControl
    {
        public NotificationSettingsView()
        {
            InitializeComponent();
        }
    }
}
