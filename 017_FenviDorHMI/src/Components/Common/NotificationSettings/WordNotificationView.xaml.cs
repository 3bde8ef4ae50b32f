/*
 * Code-behind for the word notification view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    /// <summary>
    /// WordNotificationView.xaml 的交互逻辑
    /// </summary>
    public partial class WordNotificationView : UserControl
    {
        public WordNotificationView()
        {
            InitializeComponent();
        }
    }
}
