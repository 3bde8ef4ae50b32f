/*
 * Code-behind for the manufacturer dialog view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;
namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// DeviceTagManufacturerView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceTagManufacturerView : UserControl
    {
        public DeviceTagManufacturerView()
        {
            InitializeComponent();
        }       
    }
}
