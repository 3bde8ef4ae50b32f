/*
 * Code-behind for the system register picker view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Controls
{
    public partial class SystemRegisterView : UserControl
    {
        public SystemRegisterView()
        {
            InitializeComponent();
        }
    }
}
