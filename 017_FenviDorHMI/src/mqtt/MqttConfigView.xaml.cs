/*
 * Code-behind for the MQTT configuration view; it only builds the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.mqtt
{
    /// <summary>
    /// MqttConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttConfigView : UserControl
    {
        public MqttConfigView()
        {
            InitializeComponent();
        }
    }
}
