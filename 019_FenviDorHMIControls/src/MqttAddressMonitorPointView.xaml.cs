/*
 * WPF code-behind for a user control that adds no logic of its own beyond building its
 * markup-defined layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Torvoto.Controls;
using FenviDor.HMI.Controls;
using System.IO.Ports;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Main;
using FenviDor.Models;
using DotNetSiemensPLCToolBoxLibrary.DataTypes;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Interaction logic for MqttAddressMonitorPointView.xaml
    /// </summary>
    public partial class MqttAddressMonitorPointView : UserControl
    {
        public MqttAddressMonitorPointView()
        {
            // Named elements from the markup stay unassigned until this generated call has run.
            InitializeComponent();
        }
    }
}
