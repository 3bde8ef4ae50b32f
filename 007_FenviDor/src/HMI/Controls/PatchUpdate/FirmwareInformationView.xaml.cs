/*
 * Code-behind for the firmware information view; the constructor only builds the visual tree
 * declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Controls.PatchUpdate
{
    /// <summary>
    /// FirmwareInformationView.xaml 的交互逻辑
    /// </summary>
    public partial class FirmwareInformationView : UserControl
    {
        public FirmwareInformationView()
        {
            InitializeComponent();
        }
    }
}
