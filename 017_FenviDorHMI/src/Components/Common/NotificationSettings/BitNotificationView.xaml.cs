/*
 * Code-behind for the bit notification WPF control; it only loads the markup through
 * InitializeComponent.
 */
using Csla.Xaml;
using FenviDor.Hmi.Components.Parts;
using System.Windows.Controls;


namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public partial class BitNotificationView : UserControl
    {
        public BitNotificationView()
        {
            InitializeComponent();
        }
    }
}
