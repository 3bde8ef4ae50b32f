/*
 * Serves as the code-behind for the MQTT monitor point view and only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Mqtt
{
    /// <summary>
    /// MqttMonitorPointView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttMonitorPointView : UserControl
    {
        public MqttMonitorPointView()
        {
            this.InitializeComponent();
        }
    }
}
