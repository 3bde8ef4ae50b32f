/*
 * Code-behind for the MQTT time-format view, which only loads its XAML in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Controls.MqttLib
{
    /// <summary>
    /// MqttTimeFormatView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttTimeFormatView : UserControl
    {
        /// <summary>
        /// MqttTimeFormatView
        /// </summary>
        public MqttTimeFormatView()
        {
            InitializeComponent();
        }
    }
}
