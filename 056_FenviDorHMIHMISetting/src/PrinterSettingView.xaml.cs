/*
 * Code-behind for the printer settings control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    public partial class PrinterSettingView : UserControl
    {
        public PrinterSettingView()
        {
            InitializeComponent();
        }
    }
}
