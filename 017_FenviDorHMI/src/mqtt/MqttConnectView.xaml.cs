/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;


namespace FenviDor.HMI.mqtt
{
    /// <summary>
    /// MqttConnectView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttConnectView : UserControl
    {
        public MqttConnectView()
        {
            InitializeComponent();
        }
    }
}
