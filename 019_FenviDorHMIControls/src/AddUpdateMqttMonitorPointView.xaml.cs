/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout and holds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Interaction logic for AddUpdateMqttMonitorPointView.xaml
    /// </summary>
    public partial class AddUpdateMqttMonitorPointView : UserControl
    {
        public AddUpdateMqttMonitorPointView()
        {
            InitializeComponent();
        }
    }
}
