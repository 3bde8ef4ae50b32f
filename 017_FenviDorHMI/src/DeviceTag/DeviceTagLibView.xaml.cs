using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// Interaction logic for DeviceTagLibView.xaml
    /// </summary>
    public partial class DeviceTagLibView : UserControl
    {       
        /// <summary>
        /// The layout is defined in DeviceTagLibView.xaml.
        /// </summary>
        public DeviceTagLibView()
        {
            InitializeComponent();
        }      
    }
}
