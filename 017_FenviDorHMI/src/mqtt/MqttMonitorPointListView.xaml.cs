using System.Windows.Controls;

namespace FenviDor.Hmi.Mqtt
{
    /// <summary>
    /// Interaction logic for MqttMonitorPointListView.xaml
    /// </summary>
    public partial class MqttMonitorPointListView : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; the view holds no logic of its own.
        /// </summary>
        public MqttMonitorPointListView()
        {
            InitializeComponent();
        }
    }
}
