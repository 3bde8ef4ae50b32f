/*
 * WPF user control for the Ethernet PLC list; its constructor only loads the XAML, and
 * NetPLCSettingsViewModel creates it as its view.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// NetPLCSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class NetPLCSettingsView : UserControl
    {
        public NetPLCSettingsView()
        {
            InitializeComponent();
        }
    }
}
