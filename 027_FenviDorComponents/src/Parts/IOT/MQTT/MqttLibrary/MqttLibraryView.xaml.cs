/*
 * Code-behind for the MQTT library user control; its constructor builds the layout declared in its
 * XAML through InitializeComponent.
 */
using ICSharpCode.Core;
using System.Windows;
using System.Windows.Controls;


namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// MqttLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttLibraryView : UserControl
    {
        public MqttLibraryView()
        {
            InitializeComponent();
        }

        private void AddrGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

    }
}
