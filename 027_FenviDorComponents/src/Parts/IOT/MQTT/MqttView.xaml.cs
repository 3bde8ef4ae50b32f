/*
 * Code-behind for an MQTT user control; its constructor only loads the markup-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    /// <summary>
    /// MqttView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttView : UserControl
    {


        public MqttView()
        {



            InitializeComponent();
        }
    }
}
